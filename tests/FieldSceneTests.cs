/*
 * Builds the field scene through FieldSceneExample and drives it with taps (SendMessage or direct
 * calls), key presses and simulated seconds. It checks labels, windows, stored settings, purchases
 * and sharing. Language, gems, stars and settings are kept in SecurityPlayerPrefs, so a test that
 * restarts and rebuilds the scene sees what the first scene stored.
 */
using System.Globalization;
using SA.CrossPlatform.Social;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class FieldSceneTests
{
	static FieldScene Start(int Lang = 0)
	{
		Game.Start();
		Application.platform = RuntimePlatform.Android;
		// A negative Lang leaves the stored language unset, so the scene takes one from the system
		// culture.
		if (Lang >= 0) SecurityPlayerPrefs.SetInt("djsdj", Lang);
		FieldScene Scene = FieldSceneExample.Build();
		// One frame runs the scene's start-up before the test looks at it.
		Engine.Frame();
		return Scene;
	}

	static string Sprite(GameObject Go)
	{
		return Go.GetComponent<UISprite>().spriteName;
	}

	static int FlyingGems()
	{
		// FindObjectsOfType skips inactive objects, so only gem sprites still shown are counted.
		return System.Array.FindAll(Object.FindObjectsOfType<UISprite>(), s => s.spriteName == "gem").Length;
	}

	[Fact]
	public void StartShowsTheSceneInTheStoredLanguage()
	{
		Game.Start();
		SecurityPlayerPrefs.SetInt("rhfem", 1234567);
		SecurityPlayerPrefs.SetInt("tmxk", 12);
		SecurityPlayerPrefs.SetInt("FreeGem", 5);
		SecurityPlayerPrefs.SetInt("PayGem", 300);
		SecurityPlayerPrefs.SetInt("djsdj", 2);
		Application.platform = RuntimePlatform.Android;
		FieldScene Scene = FieldSceneExample.Build();
		string Printed = Game.Printed(() => Engine.Frame());

		Assert.Equal(2, Scene.LangCode);
		Assert.Equal(Game.Text(56, 2), Game.Label(Scene.SettingWindowTitle));
		Assert.Equal(Game.Text(69, 2), Game.Label(Scene.MainBtn[0]));
		// The coin total 1234567 is shown with thousands separators. The coupon label's 305 is the
		// 5 free gems plus the 300 paid ones.
		Assert.Equal("1,234,567", Game.Label(Scene.CoinText));
		Assert.Equal("12", Game.Label(Scene.StarText));
		Assert.Equal("305", Game.Label(Scene.CouponText));
		Assert.True(ADManager.Instance.banner.bShown);
		Assert.Contains("[sound] bgm1", Printed);
		// The black cover is up at first. After 1.1 s it is gone and a tip from text 183 or 184
		// shows, which closes within 3 s more.
		Assert.True(Scene.Black.activeInHierarchy);
		Assert.False(Scene.TipPanel.activeInHierarchy);

		Game.Seconds(1.1f);
		Assert.False(Scene.Black.activeInHierarchy);
		Assert.True(Scene.TipPanel.activeInHierarchy);
		Assert.Contains(Game.Label(Scene.TipText), new[] { Game.Text(183, 2), Game.Text(184, 2) });
		Game.Seconds(3f);
		Assert.False(Scene.TipPanel.activeInHierarchy);
	}

	[Fact]
	public void FirstRunTakesTheSystemLanguageOrEnglish()
	{
		CultureInfo Old = CultureInfo.CurrentCulture;
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
			// The Korean culture gives language 1, and another culture, here German, falls back to
			// 0.
			Assert.Equal(1, Start(-1).LangCode);
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			Assert.Equal(0, Start(-1).LangCode);
		}
		finally
		{
			// The culture is put back so later tests don't run under the changed one.
			CultureInfo.CurrentCulture = Old;
		}
	}

	[Fact]
	public void SettingsOpenCloseToggleSoundCycleLanguageAndAreKept()
	{
		FieldScene Scene = Start();
		Vector3 Rest = Scene.ButtonWindow.transform.localPosition;
		Scene.gameObject.SendMessage("OnClickSettingWindow");
		Game.Seconds(0.5f);
		Assert.True(Scene.SettingWindow.activeInHierarchy);
		// Opening the settings slides the button window 150 to the right over 0.5 s.
		Assert.Equal(Rest.x + 150, Scene.ButtonWindow.transform.localPosition.x);

		Scene.gameObject.SendMessage("OnClickSettingBGM");
		Scene.gameObject.SendMessage("OnClickSettingSoundEffect");
		Assert.Equal("musicoff", Sprite(Scene.SettingWindowBGMIcon));
		Assert.Equal("soundoff", Sprite(Scene.SettingWindowSoundIcon));
		// With sound effects off, PlaySfx prints no sound line.
		Assert.DoesNotContain("[sound]", Game.Printed(() => Scene.PlaySfx(3)));
		Scene.gameObject.SendMessage("OnClickSettingSoundEffect");
		Assert.Equal("soundon", Sprite(Scene.SettingWindowSoundIcon));

		// Starting from language 0, each tap moves to the next of four languages and wraps from 3
		// back to 0.
		foreach (int Lang in new[] { 1, 2, 3, 0, 1 })
		{
			Scene.gameObject.SendMessage("OnClickSettingLanguage");
			Assert.Equal(Game.Text(57, Lang), Game.Label(Scene.SettingWindowSoundText));
		}

		// Closing waits for the 0.5 s slide: the window stays active until then, and the button
		// window returns to its rest position.
		Scene.gameObject.SendMessage("OnClickSettingWindowClose");
		Assert.True(Scene.SettingWindow.activeInHierarchy);
		Game.Seconds(0.5f);
		Assert.False(Scene.SettingWindow.activeInHierarchy);
		Assert.Equal(Rest.x, Scene.ButtonWindow.transform.localPosition.x);

		Game.Restart();
		Scene = FieldSceneExample.Build();
		Engine.Frame();
		// Language 1, music off and sound on were stored, so the rebuilt scene shows them.
		Assert.Equal(1, Scene.LangCode);
		Assert.Equal("musicoff", Sprite(Scene.SettingWindowBGMIcon));
		Assert.Equal("soundon", Sprite(Scene.SettingWindowSoundIcon));
	}

	[Fact]
	public void SettingWindowWontOpenOverTheDogWindow()
	{
		FieldScene Scene = Start();
		Scene.OnClickDogWindow();
		Scene.OnClickSettingWindow();
		// While the dog window is open, the settings window doesn't open.
		Assert.False(Scene.SettingWindow.activeInHierarchy);
		Assert.True(Scene.IsUIWindowActivated());
	}

	[Fact]
	public void DogChoiceIsLockedUntilTheSecondDogIsBought()
	{
		FieldScene Scene = Start();
		Scene.MotionList[1].GetComponent<Motion>().MotionIdx = 1;
		SecurityPlayerPrefs.SetInt("MotionAlramLack1", 1);
		Scene.gameObject.SendMessage("OnClickDogWindow");
		Game.Seconds(0.5f);
		Assert.True(Scene.DogWindowLackLock.activeInHierarchy);
		Scene.gameObject.SendMessage("OnClickDogLack");
		// Without the purchase the tap changes nothing. After the product is bought, the tap picks
		// dog 1 with sprite 20, unlocks the motion and closes the window.
		Assert.Equal(0, SecurityPlayerPrefs.GetInt("Dog", 0));

		SandaManager.Instance.Init();
		Engine.Frame();
		UnityPurchasing.ApprovePurchase(SandaManager.kProductIDLack);
		Scene.gameObject.SendMessage("OnClickDogLack");
		Game.Seconds(0.5f);

		Assert.Equal(1, SecurityPlayerPrefs.GetInt("Dog", 0));
		Assert.Equal(20, Scene.MyDog.GetComponent<tk2dSprite>().spriteId);
		Assert.False(Scene.MotionList[1].GetComponent<Motion>().LockIcon.activeInHierarchy);
		Assert.False(Scene.DogWindow.activeInHierarchy);

		Scene.OnClickDogLucky();
		Assert.Equal(0, SecurityPlayerPrefs.GetInt("Dog", 0));
		// OnClickDogLucky goes back to dog 0 and sprite 10.
		Assert.Equal(10, Scene.MyDog.GetComponent<tk2dSprite>().spriteId);
	}

	[Fact]
	public void BackKeyClosesTheOpenWindowOrLeavesForMain()
	{
		FieldScene Scene = Start();
		Scene.OnClickSettingWindow();
		Game.Seconds(0.5f);
		Input.Press(KeyCode.Escape);
		Game.Seconds(0.5f);
		Assert.False(Scene.SettingWindow.activeInHierarchy);
		// The first Escape only closes the open window and no scene is loaded. The second, with
		// nothing open, loads Main.
		Assert.Equal(string.Empty, SceneManager.GetActiveScene().name);

		Input.Press(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ShareButtonsAskPermissionAndHandOnScreenshotAndMessage()
	{
		FieldScene Scene = Start();
		string Link = MainScene.GetAppLink(0);
		foreach (string Channel in new[] { "system", "facebook", "twitter" })
		{
			Scene.gameObject.SendMessage(Channel == "system" ? "OnClickShareCommon" : Channel == "facebook" ? "OnClickShareFacebook" : "OnClickShareTwitter");
			Engine.Frame();
			// Each share goes out on its own channel with text 236 followed by the app link, the
			// link as URL, and one screenshot.
			Assert.Equal(Channel, UM_SocialService.LastChannel);
			Assert.Equal(Game.Text(236) + Link, UM_SocialService.LastShared.Text);
			Assert.Equal(Link, UM_SocialService.LastShared.Url);
			Assert.Single(UM_SocialService.LastShared.Images);
		}
		// The read-write permission is granted once the shares are done.
		Assert.True(GPManager.CheckReadWritePermission());
	}

	[Fact]
	public void GemsFlyAndEachLandingCountsTheLabelUp()
	{
		FieldScene Scene = Start();
		SecurityPlayerPrefs.SetInt("FreeGem", 2);
		SecurityPlayerPrefs.SetInt("PayGem", 1);
		// Three gems fly, one for each of the 2 free and 1 paid gems stored. After 1 s all have
		// landed, the label reads 3 and sound 37 has played.
		Scene.PlayGemEffect(new Vector3(0, 0, 0), new Vector3(300, 500, 0), 3);
		Assert.Equal(3, FlyingGems());

		string Printed = Game.Printed(() => Game.Seconds(1f));

		Assert.Equal("3", Game.Label(Scene.CouponText));
		Assert.Contains("[sound] sfx37", Printed);
		Assert.Equal(0, FlyingGems());
	}
}
