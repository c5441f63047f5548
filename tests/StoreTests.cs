/*
 * Drives SandaManager through store initialization, purchase failures, approved purchases and
 * restore. Shop starts a new game, builds a main scene, initializes the store and runs one frame
 * before attaching the scene. Alarm reads the alarm label only while its window is active, so null
 * means no alarm was shown. Expected messages are compared by their index in GameData.json.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// The seven product IDs the store is expected to register, each with an empty price until one
	/// is set.
	/// </summary>
	static readonly string[] Products = { "angel", "lack", "gem300", "gem500", "gem1300", "gem2600", "gem5300" };

	static MainScene Shop()
	{
		Game.Start();
		MainScene Scene = Game.MakeMainScene();
		SandaManager.Instance.Init();
		Engine.Frame();
		SandaManager.Instance.MyMainScene = Scene;
		return Scene;
	}

	static string Alarm(MainScene Scene)
	{
		return Scene.AlramWindow.activeInHierarchy ? Game.Label(Scene.AlramText) : null;
	}

	[Fact]
	public void InitStartsTheStoreOnceWithTheSevenProducts()
	{
		Game.Start();
		// With no network, Init leaves the price empty.
		Application.internetReachability = NetworkReachability.NotReachable;
		SandaManager.Instance.Init();
		Engine.Frame();
		Assert.Equal(string.Empty, SandaManager.Instance.GetPriceString("angel"));

		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		// Two Init calls before the frame must start the store once, counted by the single
		// "OnInitialized: PASS" printed.
		string Printed = Game.Printed(() => {
			SandaManager.Instance.Init();
			SandaManager.Instance.Init();
			Engine.Frame();
		});
		Assert.Single(Regex.Matches(Printed, "OnInitialized: PASS"));
		foreach (string Id in Products)
		{
			Assert.Equal(string.Empty, SandaManager.Instance.GetPriceString(Id));
			// Each price is "$" plus the ID length, for example "$5" for "angel".
			UnityPurchasing.SetPrice(Id, "$" + Id.Length);
			Assert.Equal("$" + Id.Length, SandaManager.Instance.GetPriceString(Id));
		}
	}

	[Fact]
	public void UnpaidPurchasesShowPaymentDeclined()
	{
		MainScene Scene = Shop();
		SandaManager Store = SandaManager.Instance;
		foreach (Action<MainScene> Buy in new Action<MainScene>[] { Store.SandaAngel, Store.SandaLack, Store.SandaGem0, Store.SandaGem1, Store.SandaGem2, Store.SandaGem3, Store.SandaGem4 })
		{
			// Hidden before each buy so the assertion sees this purchase's alarm, not the previous
			// one.
			Scene.AlramWindow.SetActive(false);
			Buy(Scene);
			Assert.Equal(Game.Text(103), Alarm(Scene));
		}
		// None of the unpaid buys adds to either counter.
		Assert.Equal(0, SecurityPlayerPrefs.GetInt("PayGem", 0));
		Assert.Equal(0, SecurityPlayerPrefs.GetInt("rhkdrh", 0));
	}

	[Fact]
	public void EachFailureReasonShowsItsText()
	{
		MainScene Scene = Shop();
		IStoreController Controller = (IStoreController)typeof(SandaManager).GetField("m_StoreController", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		Product Gem = Controller.products.WithID("gem300");
		PurchaseFailureReason[] Reasons = { PurchaseFailureReason.PurchasingUnavailable, PurchaseFailureReason.ExistingPurchasePending, PurchaseFailureReason.ProductUnavailable, PurchaseFailureReason.SignatureInvalid, PurchaseFailureReason.UserCancelled, PurchaseFailureReason.PaymentDeclined, PurchaseFailureReason.Unknown };
		// Reasons pair in order with texts 98 to 104, one text per reason.
		int[] Texts = { 98, 99, 100, 101, 102, 103, 104 };
		for (int i = 0; i < Reasons.Length; i++)
		{
			SandaManager.Instance.OnPurchaseFailed(Gem, Reasons[i]);
			Assert.Equal(Game.Text(Texts[i]), Alarm(Scene));
		}
	}

	[Fact]
	public void ApprovedPurchasesGiveWhatWasBought()
	{
		MainScene Scene = Shop();
		ADManager.Instance.Init();
		ADManager.Instance.ShowBannerAD();
		foreach (string Id in new[] { "gem300", "gem500", "gem1300", "gem2600", "gem5300" })
		{
			Assert.Equal(PurchaseProcessingResult.Complete, UnityPurchasing.ApprovePurchase(Id));
			// Each pack sets its own record key, for example "gem1300" sets "RecordGem1300" to 1.
			Assert.Equal(1, SecurityPlayerPrefs.GetInt("RecordGem" + Id.Substring(3), 0));
		}
		// The five packs add up to 10000 PayGem, since 300+500+1300+2600+5300 = 10000. Buying also
		// hides the banner, updates the gem label and shows text 97.
		Assert.Equal(10000, SecurityPlayerPrefs.GetInt("PayGem", 0));
		Assert.Equal(531, SecurityPlayerPrefs.GetInt("rhkdrh", 0));
		Assert.False(ADManager.Instance.banner.bShown);
		Assert.Equal("10000", Game.Label(Scene.GemText));
		Assert.Equal(Game.Text(97), Alarm(Scene));

		UnityPurchasing.ApprovePurchase("angel");
		UnityPurchasing.ApprovePurchase("lack");
		Assert.Equal(531, SecurityPlayerPrefs.GetInt("fkdn", 0));
		Assert.Equal(531, SecurityPlayerPrefs.GetInt("Lack", 0));
		UnityPurchasing.ApprovePurchase("unknown");
		// An unknown product ID shows text 100, the same text as ProductUnavailable.
		Assert.Equal(Game.Text(100), Alarm(Scene));

		// Restart keeps the storage folder, so the bought PayGem is still there.
		Game.Restart();
		Assert.Equal(10000, SecurityPlayerPrefs.GetInt("PayGem", 0));
	}

	[Fact]
	public void RestoreWorksOnlyOnApplePlatforms()
	{
		MainScene Scene = Shop();
		// On Android restore shows no alarm, while on iPhone it shows text 124.
		Application.platform = RuntimePlatform.Android;
		SandaManager.Instance.RestorePurchases();
		Assert.Null(Alarm(Scene));

		Application.platform = RuntimePlatform.IPhonePlayer;
		SandaManager.Instance.RestorePurchases();
		Assert.Equal(Game.Text(124), Alarm(Scene));
	}
}
