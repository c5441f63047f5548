// Stand-in for the Unity IAP plug-in, with a store that answers unpaid. Plain stand-in, billing
// is not rebuilt: Initialize reports OnInitialized on the next frame with the products added,
// InitiatePurchase reports PaymentDeclined, and RestoreTransactions reports false. Only a test's
// own call to ApprovePurchase makes the store pay, and then it calls ProcessPurchase.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}
}

namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public interface IStoreConfiguration
	{
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		Unknown
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	// The store id of each product by store name.
	public class IDs : IEnumerable
	{
		internal readonly Dictionary<string, string> StoreIds = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string Store in stores) StoreIds[Store] = id;
		}

		public IEnumerator GetEnumerator()
		{
			return StoreIds.GetEnumerator();
		}
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
	}

	public class ProductMetadata
	{
		/// <summary>
		/// Stays empty until a test calls SetPrice; Unity IAP fills it from the store's product
		/// data.
		/// </summary>
		public string localizedPriceString { get; internal set; } = string.Empty;
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		/// <summary>
		/// Always true; in Unity IAP this depends on what the store reported for the product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
	}

	public class ProductCollection
	{
		internal readonly List<Product> All = new List<Product>();

		public Product WithID(string id)
		{
			return All.Find(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class ConfigurationBuilder
	{
		internal readonly StandInStore Store = new StandInStore();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			return (T)(object)Store;
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string GoogleId;
			storeIDs.StoreIds.TryGetValue("GooglePlay", out GoogleId);
			// The store id always comes from the "GooglePlay" entry, or the plain id when there is
			// none, whatever the platform; Unity IAP takes the id given for the store in use.
			Store.products.All.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = GoogleId ?? id } });
			return this;
		}
	}

	class StandInStore : IStoreController, IExtensionProvider, IGooglePlayConfiguration, IAppleExtensions
	{
		public IStoreListener Listener;

		public ProductCollection products { get; } = new ProductCollection();

		public void InitiatePurchase(Product product)
		{
			Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return (T)(object)this;
		}

		public void SetPublicKey(string key)
		{
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			callback(false);
		}
	}

	public static class UnityPurchasing
	{
		static StandInStore Store;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store = builder.Store;
			Store.Listener = listener;
			// OnInitializeFailed is never called, even when no product was added; Unity IAP
			// reports NoProductsAvailable in that case.
			Engine.After(0f, () => listener.OnInitialized(builder.Store, builder.Store));
		}

		// For the tests alone: the store approves a purchase of that product (one it doesn't
		// know, too) and hands it to ProcessPurchase.
		public static PurchaseProcessingResult ApprovePurchase(string productId)
		{
			Product Bought = Store.products.WithID(productId) ?? new Product { definition = new ProductDefinition { id = productId, storeSpecificId = productId } };
			return Store.Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = Bought });
		}

		// For the tests alone: the price the store shows for that product.
		public static void SetPrice(string productId, string price)
		{
			Store.products.WithID(productId).metadata.localizedPriceString = price;
		}

		internal static void Reset()
		{
			Store = null;
		}
	}
}
