/*
 * Wraps in-app purchasing for seven products, two non-consumable unlocks and five consumable gem
 * packs, each mapped to an App Store and a Google Play identifier. The store controller, extension
 * provider and pending flag are static, so every instance shares one store session. Callers run
 * Init, which starts asynchronous initialization when the device is online; a Sanda* method then
 * records the calling MainScene and starts a purchase. The purchasing system answers through the
 * IStoreListener callbacks, which persist rewards in SecurityPlayerPrefs and show localized alerts
 * on that scene.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class SandaManager : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Creates a persistent GameObject with this component when none is stored; any instance's
	/// Awake replaces the stored reference, including the one just added.
	/// </summary>
	public static SandaManager Instance
	{
		get
		{
			if (SandaManager._instance == null)
			{
				GameObject gameObject = new GameObject("SandaManager");
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
				SandaManager._instance = (gameObject.AddComponent(typeof(SandaManager)) as SandaManager);
			}
			return SandaManager._instance;
		}
	}

	private void Awake()
	{
		SandaManager._instance = this;
	}

	/// <summary>
	/// Does nothing once a store controller exists, so it can be called on every scene start.
	/// </summary>
	public void Init()
	{
		if (SandaManager.m_StoreController == null)
		{
			this.InitializePurchasing();
		}
	}

	public void InitializePurchasing()
	{
		// Skips while an earlier Initialize has not answered, when the device reports no network,
		// or when already initialized; a later Init call retries.
		if (!SandaManager.PendingInit)
		{
			if (!(Application.internetReachability == NetworkReachability.NotReachable))
			{
				if (!this.IsInitialized())
				{
					StandardPurchasingModule standardPurchasingModule = StandardPurchasingModule.Instance();
					// Each AddProduct pairs a shared id with its per-store ids; the two unlocks
					// are non-consumable, the gem packs consumable and buyable repeatedly.
					ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(standardPurchasingModule, new IPurchasingModule[0]);
					configurationBuilder.Configure<IGooglePlayConfiguration>().SetPublicKey("GOOGLE_PLAY_PUBLIC_KEY_1");
					configurationBuilder.AddProduct(SandaManager.kProductIDAngel, ProductType.NonConsumable, new IDs
					{
						{
							SandaManager.kProductIDiOSAngel,
							new string[]
							{
								"AppleAppStore"
							}
						},
						{
							SandaManager.kProductIDGoogleAngel,
							new string[]
							{
								"GooglePlay"
							}
						}
					});
					configurationBuilder.Configure<IGooglePlayConfiguration>().SetPublicKey("GOOGLE_PLAY_PUBLIC_KEY_2");
					configurationBuilder.AddProduct(SandaManager.kProductIDLack, ProductType.NonConsumable, new IDs
					{
						{
							SandaManager.kProductIDiOSLack,
							new string[]
							{
								"AppleAppStore"
							}
						},
						{
							SandaManager.kProductIDGoogleLack,
							new string[]
							{
								"GooglePlay"
							}
						}
					});
					configurationBuilder.AddProduct(SandaManager.kProductIDGem300, ProductType.Consumable, new IDs
					{
						{
							SandaManager.kProductIDiOSGem300,
							new string[]
							{
								"AppleAppStore"
							}
						},
						{
							SandaManager.kProductIDGoogleGem300,
							new string[]
							{
								"GooglePlay"
							}
						}
					});
					configurationBuilder.AddProduct(SandaManager.kProductIDGem500, ProductType.Consumable, new IDs
					{
						{
							SandaManager.kProductIDiOSGem500,
							new string[]
							{
								"AppleAppStore"
							}
						},
						{
							SandaManager.kProductIDGoogleGem500,
							new string[]
							{
								"GooglePlay"
							}
						}
					});
					configurationBuilder.AddProduct(SandaManager.kProductIDGem1300, ProductType.Consumable, new IDs
					{
						{
							SandaManager.kProductIDiOSGem1300,
							new string[]
							{
								"AppleAppStore"
							}
						},
						{
							SandaManager.kProductIDGoogleGem1300,
							new string[]
							{
								"GooglePlay"
							}
						}
					});
					configurationBuilder.AddProduct(SandaManager.kProductIDGem2600, ProductType.Consumable, new IDs
					{
						{
							SandaManager.kProductIDiOSGem2600,
							new string[]
							{
								"AppleAppStore"
							}
						},
						{
							SandaManager.kProductIDGoogleGem2600,
							new string[]
							{
								"GooglePlay"
							}
						}
					});
					configurationBuilder.AddProduct(SandaManager.kProductIDGem5300, ProductType.Consumable, new IDs
					{
						{
							SandaManager.kProductIDiOSGem5300,
							new string[]
							{
								"AppleAppStore"
							}
						},
						{
							SandaManager.kProductIDGoogleGem5300,
							new string[]
							{
								"GooglePlay"
							}
						}
					});
					// Set before Initialize so calls during the asynchronous wait are ignored;
					// both initialization callbacks clear it.
					SandaManager.PendingInit = true;
					UnityPurchasing.Initialize(this, configurationBuilder);
				}
			}
		}
	}

	/// <summary>
	/// Purchases need the controller and restores need the extension provider, so both must be
	/// present.
	/// </summary>
	private bool IsInitialized()
	{
		return SandaManager.m_StoreController != null && SandaManager.m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Each Sanda* entry stores the scene first so the later callbacks can refresh it and show
	/// alerts there; the most recent caller's scene wins.
	/// </summary>
	public void SandaAngel(MainScene NewScene)
	{
		this.MyMainScene = NewScene;
		this.BuyProductID(SandaManager.kProductIDAngel);
	}

	public void SandaLack(MainScene NewScene)
	{
		this.MyMainScene = NewScene;
		this.BuyProductID(SandaManager.kProductIDLack);
	}

	public void SandaGem0(MainScene NewScene)
	{
		this.MyMainScene = NewScene;
		this.BuyProductID(SandaManager.kProductIDGem300);
	}

	public void SandaGem1(MainScene NewScene)
	{
		this.MyMainScene = NewScene;
		this.BuyProductID(SandaManager.kProductIDGem500);
	}

	public void SandaGem2(MainScene NewScene)
	{
		this.MyMainScene = NewScene;
		this.BuyProductID(SandaManager.kProductIDGem1300);
	}

	public void SandaGem3(MainScene NewScene)
	{
		this.MyMainScene = NewScene;
		this.BuyProductID(SandaManager.kProductIDGem2600);
	}

	public void SandaGem4(MainScene NewScene)
	{
		this.MyMainScene = NewScene;
		this.BuyProductID(SandaManager.kProductIDGem5300);
	}

	/// <summary>
	/// Takes a shared id such as kProductIDGem300 and returns the store's localized price text, or
	/// an empty string while the store or product is unavailable.
	/// </summary>
	public string GetPriceString(string productName)
	{
		string result;
		if (SandaManager.m_StoreController == null)
		{
			Debug.Log("StoreController null");
			result = string.Empty;
		}
		else if (SandaManager.m_StoreController.products == null)
		{
			Debug.Log("Store products null");
			result = string.Empty;
		}
		else
		{
			Product product = SandaManager.m_StoreController.products.WithID(productName);
			if (product != null)
			{
				result = product.metadata.localizedPriceString;
			}
			else
			{
				result = string.Empty;
			}
		}
		return result;
	}

	/// <summary>
	/// Only starts the purchase; the outcome arrives later in ProcessPurchase or OnPurchaseFailed.
	/// Failures here, exceptions included, are logged without any alert to the player.
	/// </summary>
	private void BuyProductID(string productId)
	{
		try
		{
			if (this.IsInitialized())
			{
				Product product = SandaManager.m_StoreController.products.WithID(productId);
				if (product != null && product.availableToPurchase)
				{
					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
					SandaManager.m_StoreController.InitiatePurchase(product);
				}
				else
				{
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			else
			{
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
		}
		catch (Exception ex)
		{
			Debug.Log("BuyProductID: FAIL. Exception during purchase. " + ex);
		}
	}

	/// <summary>
	/// Restoring is attempted only on iPhone and macOS players through the Apple extension;
	/// elsewhere it only logs.
	/// </summary>
	public void RestorePurchases()
	{
		if (this.IsInitialized())
		{
			if (!(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer))
			{
				Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			}
			else
			{
				Debug.Log("RestorePurchases started ...");
				IAppleExtensions extension = SandaManager.m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
				// The flag reports whether the restore request succeeded; restored items
				// themselves arrive through ProcessPurchase. Text 123 shows on success, 124 on
				// failure.
				extension.RestoreTransactions(delegate(bool result)
				{
					Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
					if (this.MyMainScene != null)
					{
						if (result)
						{
							this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[123], string.Empty, string.Empty);
						}
						else
						{
							this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[124], string.Empty, string.Empty);
						}
					}
				});
			}
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
		}
	}

	/// <summary>
	/// Storing both references here makes IsInitialized true, which BuyProductID and
	/// RestorePurchases require.
	/// </summary>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		SandaManager.PendingInit = false;
		Debug.Log("OnInitialized: PASS");
		SandaManager.m_StoreController = controller;
		SandaManager.m_StoreExtensionProvider = extensions;
	}

	/// <summary>
	/// Clearing the pending flag lets a later Init try again.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		SandaManager.PendingInit = false;
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Delivers a purchase or restore by its shared id. Every recognised product sets the 'rhkdrh'
	/// key, hides the banner ad, saves the prefs, refreshes the scene and shows text 97.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (string.Equals(args.purchasedProduct.definition.id, SandaManager.kProductIDAngel, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			// Unlocks write fixed values to their own keys, so delivering the same unlock twice
			// leaves the same state.
			SecurityPlayerPrefs.SetInt("fkdn", 531);
			SecurityPlayerPrefs.SetInt("rhkdrh", 531);
			ADManager.Instance.HideBannerAD();
			SecurityPlayerPrefs.Save();
			if (this.MyMainScene != null)
			{
				this.MyMainScene.UpdateValueRelated();
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[97], string.Empty, string.Empty);
			}
		}
		else if (string.Equals(args.purchasedProduct.definition.id, SandaManager.kProductIDLack, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			SecurityPlayerPrefs.SetInt("Lack", 531);
			SecurityPlayerPrefs.SetInt("rhkdrh", 531);
			ADManager.Instance.HideBannerAD();
			SecurityPlayerPrefs.Save();
			if (this.MyMainScene != null)
			{
				this.MyMainScene.UpdateValueRelated();
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[97], string.Empty, string.Empty);
			}
		}
		else if (string.Equals(args.purchasedProduct.definition.id, SandaManager.kProductIDGem300, StringComparison.Ordinal))
		{
			// Gem packs add to the running 'PayGem' total and bump a per-pack purchase counter.
			SecurityPlayerPrefs.SetInt("PayGem", SecurityPlayerPrefs.GetInt("PayGem", 0) + 300);
			SecurityPlayerPrefs.SetInt("rhkdrh", 531);
			SecurityPlayerPrefs.SetInt("RecordGem300", SecurityPlayerPrefs.GetInt("RecordGem300", 0) + 1);
			ADManager.Instance.HideBannerAD();
			SecurityPlayerPrefs.Save();
			if (this.MyMainScene != null)
			{
				this.MyMainScene.UpdateValueRelated();
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[97], string.Empty, string.Empty);
			}
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else if (string.Equals(args.purchasedProduct.definition.id, SandaManager.kProductIDGem500, StringComparison.Ordinal))
		{
			// Buying gem500 with 300 stored leaves 800, and RecordGem500 goes from 0 to 1.
			SecurityPlayerPrefs.SetInt("PayGem", SecurityPlayerPrefs.GetInt("PayGem", 0) + 500);
			SecurityPlayerPrefs.SetInt("rhkdrh", 531);
			SecurityPlayerPrefs.SetInt("RecordGem500", SecurityPlayerPrefs.GetInt("RecordGem500", 0) + 1);
			ADManager.Instance.HideBannerAD();
			SecurityPlayerPrefs.Save();
			if (this.MyMainScene != null)
			{
				this.MyMainScene.UpdateValueRelated();
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[97], string.Empty, string.Empty);
			}
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else if (string.Equals(args.purchasedProduct.definition.id, SandaManager.kProductIDGem1300, StringComparison.Ordinal))
		{
			SecurityPlayerPrefs.SetInt("PayGem", SecurityPlayerPrefs.GetInt("PayGem", 0) + 1300);
			SecurityPlayerPrefs.SetInt("rhkdrh", 531);
			SecurityPlayerPrefs.SetInt("RecordGem1300", SecurityPlayerPrefs.GetInt("RecordGem1300", 0) + 1);
			ADManager.Instance.HideBannerAD();
			SecurityPlayerPrefs.Save();
			if (this.MyMainScene != null)
			{
				this.MyMainScene.UpdateValueRelated();
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[97], string.Empty, string.Empty);
			}
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else if (string.Equals(args.purchasedProduct.definition.id, SandaManager.kProductIDGem2600, StringComparison.Ordinal))
		{
			SecurityPlayerPrefs.SetInt("PayGem", SecurityPlayerPrefs.GetInt("PayGem", 0) + 2600);
			SecurityPlayerPrefs.SetInt("rhkdrh", 531);
			SecurityPlayerPrefs.SetInt("RecordGem2600", SecurityPlayerPrefs.GetInt("RecordGem2600", 0) + 1);
			ADManager.Instance.HideBannerAD();
			SecurityPlayerPrefs.Save();
			if (this.MyMainScene != null)
			{
				this.MyMainScene.UpdateValueRelated();
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[97], string.Empty, string.Empty);
			}
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else if (string.Equals(args.purchasedProduct.definition.id, SandaManager.kProductIDGem5300, StringComparison.Ordinal))
		{
			SecurityPlayerPrefs.SetInt("PayGem", SecurityPlayerPrefs.GetInt("PayGem", 0) + 5300);
			SecurityPlayerPrefs.SetInt("rhkdrh", 531);
			SecurityPlayerPrefs.SetInt("RecordGem5300", SecurityPlayerPrefs.GetInt("RecordGem5300", 0) + 1);
			ADManager.Instance.HideBannerAD();
			SecurityPlayerPrefs.Save();
			if (this.MyMainScene != null)
			{
				this.MyMainScene.UpdateValueRelated();
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[97], string.Empty, string.Empty);
			}
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else
		{
			// Unknown ids store nothing; they only show text 100 and log.
			if (this.MyMainScene != null)
			{
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[100], string.Empty, string.Empty);
			}
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}
		// Complete is returned for every product, recognised or not, telling the purchasing system
		// the transaction is finished and should not be delivered again.
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Maps failure reasons to alert texts: pending 99, declined 103, unavailable product 100,
	/// purchasing unavailable 98, invalid signature 101, unknown 104, cancelled 102; any other
	/// reason is only logged.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		if (failureReason == PurchaseFailureReason.ExistingPurchasePending)
		{
			if (this.MyMainScene != null)
			{
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[99], string.Empty, string.Empty);
			}
		}
		else if (failureReason == PurchaseFailureReason.PaymentDeclined)
		{
			if (this.MyMainScene != null)
			{
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[103], string.Empty, string.Empty);
			}
		}
		else if (failureReason == PurchaseFailureReason.ProductUnavailable)
		{
			if (this.MyMainScene != null)
			{
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[100], string.Empty, string.Empty);
			}
		}
		else if (failureReason == PurchaseFailureReason.PurchasingUnavailable)
		{
			if (this.MyMainScene != null)
			{
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[98], string.Empty, string.Empty);
			}
		}
		else if (failureReason == PurchaseFailureReason.SignatureInvalid)
		{
			if (this.MyMainScene != null)
			{
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[101], string.Empty, string.Empty);
			}
		}
		else if (failureReason == PurchaseFailureReason.Unknown)
		{
			if (this.MyMainScene != null)
			{
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[104], string.Empty, string.Empty);
			}
		}
		else if (failureReason == PurchaseFailureReason.UserCancelled)
		{
			if (this.MyMainScene != null)
			{
				this.MyMainScene.OnClickShowAlram(this.MyMainScene.MyGameData.LocaleList[this.MyMainScene.LangCode].LocaleText[102], string.Empty, string.Empty);
			}
		}
	}

	/// <summary>
	/// Shared ids used by callers and matched in ProcessPurchase; the per-store ids below are used
	/// only when registering products.
	/// </summary>
	public static string kProductIDAngel = "angel";

	public static string kProductIDLack = "lack";

	public static string kProductIDGem300 = "gem300";

	public static string kProductIDGem500 = "gem500";

	public static string kProductIDGem1300 = "gem1300";

	public static string kProductIDGem2600 = "gem2600";

	public static string kProductIDGem5300 = "gem5300";

	/// <summary>
	/// Google Play ids, paired with the shared ids in InitializePurchasing.
	/// </summary>
	private static string kProductIDGoogleAngel = "feedog_00_angel";

	private static string kProductIDGoogleLack = "feedog_00_lack";

	private static string kProductIDGoogleGem300 = "feedog_01_gem_300";

	private static string kProductIDGoogleGem500 = "feedog_01_gem_500";

	private static string kProductIDGoogleGem1300 = "feedog_01_gem_1300";

	private static string kProductIDGoogleGem2600 = "feedog_01_gem_2600";

	private static string kProductIDGoogleGem5300 = "feedog_01_gem_5300";

	/// <summary>
	/// App Store ids, paired with the shared ids in the same way.
	/// </summary>
	private static string kProductIDiOSAngel = "com.RENVOFEN.FeeDog.ios.20_Angel";

	private static string kProductIDiOSLack = "com.RENVOFEN.FeeDog.ios.20_Lack";

	private static string kProductIDiOSGem300 = "com.RENVOFEN.FeeDog.ios.30_gem_300";

	private static string kProductIDiOSGem500 = "com.RENVOFEN.FeeDog.ios.30_gem_500";

	private static string kProductIDiOSGem1300 = "com.RENVOFEN.FeeDog.ios.30_gem_1300";

	private static string kProductIDiOSGem2600 = "com.RENVOFEN.FeeDog.ios.30_gem_2600";

	private static string kProductIDiOSGem5300 = "com.RENVOFEN.FeeDog.ios.30_gem_5300";

	/// <summary>
	/// Scene from the most recent Sanda* call; each callback checks it for null before showing
	/// alerts.
	/// </summary>
	public MainScene MyMainScene;

	/// <summary>
	/// Static so the store session outlives instance replacement; assigned only in OnInitialized.
	/// </summary>
	private static IStoreController m_StoreController;

	private static IExtensionProvider m_StoreExtensionProvider;

	private static SandaManager _instance;

	/// <summary>
	/// True from the Initialize call until one of the initialization callbacks runs.
	/// </summary>
	private static bool PendingInit;
}
