// The host's part for the field scene: builds the scene as Unity would load it, then takes taps
// from standard input, a line each (a FieldScene handler's name, or Escape for the back key),
// runs one second of frames after each and prints what is on screen.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class FieldSceneExample
{
	public static void Main()
	{
		// Set before the scene is built or any frame runs, so platform checks made during start-up
		// and in the handlers see Android.
		Application.platform = RuntimePlatform.Android;
		FieldScene Scene = Build();
		// Runs the start-up frames before the first print, so the first screen shows what the
		// scene set up rather than the empty labels Build made.
		RunSecond();
		Print(Scene);
		string Line;
		// ReadLine gives null at the end of input, which ends the program; blank lines are
		// skipped, and each tap is echoed with "> " so its effect can be matched to it.
		while ((Line = Console.ReadLine()) != null)
		{
			Line = Line.Trim();
			if (Line.Length == 0) continue;
			Console.WriteLine("> " + Line);
			// Only the exact, case-sensitive text Escape becomes the back key; any other text is
			// sent as a message name to the FieldScene object.
			if (Line == "Escape") Input.Press(KeyCode.Escape);
			else Scene.gameObject.SendMessage(Line);
			RunSecond();
			Print(Scene);
		}
	}

	static void RunSecond()
	{
		// The frame count is fixed, so a tween or delay longer than these sixty frames shows
		// part-done in the next print.
		for (int i = 0; i < 60; i++) Engine.Frame();
	}

	static void Print(FieldScene Scene)
	{
		// unscaledTime ignores Time.timeScale, so the printed clock keeps moving even while the
		// game is slowed.
		Console.WriteLine("--- screen at " + Time.unscaledTime.ToString("0.0") + " s, scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		foreach (UILabel Label in UnityEngine.Object.FindObjectsOfType<UILabel>())
		{
			Console.WriteLine("  " + Label.name + ": " + Label.text);
		}
		foreach (GameObject Entry in Scene.MotionList)
		{
			// Lock is a child of an active root entry, so this reads its own active flag, which
			// Motion.Init sets when the motion's key is 0, below 0 or missing.
			Console.WriteLine("  " + Entry.name + ": " + (Entry.GetComponent<Motion>().LockIcon.activeInHierarchy ? "locked" : "open"));
		}
		Console.WriteLine("  sound icons: " + Scene.SettingWindowBGMIcon.GetComponent<UISprite>().spriteName + ", " + Scene.SettingWindowSoundIcon.GetComponent<UISprite>().spriteName);
	}

	/// <summary>
	/// Components are added in the order given; a null Parent leaves the object at the root.
	/// </summary>
	static GameObject Make(string Name, GameObject Parent, params Type[] Components)
	{
		GameObject Go = new GameObject(Name);
		if (Parent != null) Go.transform.SetParent(Parent.transform);
		foreach (Type Each in Components) Go.AddComponent(Each);
		return Go;
	}

	static GameObject Label(string Name, GameObject Parent)
	{
		return Make(Name, Parent, typeof(UILabel));
	}

	// A window's slide: in from the right while it opens. The tween waits for a tap.
	static void Slide(GameObject Window, float FromX)
	{
		TweenPosition Tween = Window.AddComponent<TweenPosition>();
		// Windows start 800 to the right and the tip panel 400 to the left of their resting place
		// at the origin.
		Tween.from = new Vector3(FromX, 0, 0);
		Tween.to = Vector3.zero;
		Tween.duration = 0.3f;
		Tween.enabled = false;
	}

	static GameObject Template(string Name, int SpriteId, float ClipLength, bool bLoop, params Type[] Components)
	{
		// Components must include tk2dSprite and tk2dSpriteAnimator, or the next two lines fail on
		// a null component.
		GameObject Go = Make(Name, null, Components);
		Go.GetComponent<tk2dSprite>().spriteId = SpriteId;
		Go.GetComponent<tk2dSpriteAnimator>().DefaultClip = new tk2dSpriteAnimationClip { name = Name, length = ClipLength, loop = bLoop };
		// Templates stay inactive so they never draw or update; MainDog.InitDog copies the sprite
		// id and default clip off a dog template instead.
		Go.SetActive(false);
		return Go;
	}

	// The field scene as the scene file holds it, with blank placeholder art and sound.
	public static FieldScene Build()
	{
		GameData MyGameData = Make("GameData", null, typeof(GameData)).GetComponent<GameData>();
		// Fills GameData from GameData.json beside the program's binaries; fields absent from the
		// file keep their values, and a missing file throws and stops Build.
		JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameData.json")), MyGameData);

		PrefabData Prefabs = Make("PrefabData", null, typeof(PrefabData)).GetComponent<PrefabData>();
		// List order is the index other code uses: EffectList[0] is the hit effect, DogList 0 is
		// Lucky and 1 is Lack, matching Motion.Init, which reads the Lack keys for dog 1.
		Prefabs.EffectList.Add(Template("EffectHit", 0, 0.5f, false, typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(Effect)));
		Prefabs.DogList.Add(Template("DogLucky", 10, 1f, true, typeof(tk2dSprite), typeof(tk2dSpriteAnimator)));
		Prefabs.DogList.Add(Template("DogLack", 20, 1f, true, typeof(tk2dSprite), typeof(tk2dSpriteAnimator)));
		GameObject Gem = Make("Gem", null, typeof(UISprite));
		Gem.GetComponent<UISprite>().spriteName = "gem";
		Gem.SetActive(false);
		// UIEffectList[0] is also what UIEffectManager clones for every pooled object; PlayEffect
		// then copies only the sprite name of UIEffectList[id].
		Prefabs.UIEffectList.Add(Gem);

		SoundManager Sound = Make("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
		// These lists are indexed directly, so a music index must be 0 or 1 and an effect index 0
		// to 39, or List throws.
		for (int i = 0; i < 2; i++) Sound.BGMList.Add(new AudioClip { name = "bgm" + i });
		for (int i = 0; i < 40; i++) Sound.SfxList.Add(new AudioClip { name = "sfx" + i });

		// Both managers get PrefabData before any frame runs, since UIEffectManager's pool factory
		// clones from MyPrefabData.
		GameObject Root = Make("FieldScene", null, typeof(FieldScene), typeof(EffectManager), typeof(UIEffectManager));
		FieldScene Scene = Root.GetComponent<FieldScene>();
		Root.GetComponent<EffectManager>().MyPrefabData = Prefabs;
		Root.GetComponent<UIEffectManager>().MyPrefabData = Prefabs;
		Scene.MyGameData = MyGameData;
		Scene.MyPrefabData = Prefabs;
		Scene.MySoundManagerObj = Sound.gameObject;

		// MainDog.InitDog looks up tk2dSprite and tk2dSpriteAnimator on its own object, hence all
		// three together.
		Scene.MyDog = Make("MyDog", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(MainDog));

		Scene.ButtonWindow = Make("ButtonWindow", null, typeof(TweenPosition));
		Scene.ButtonWindow.GetComponent<TweenPosition>().duration = 0.3f;
		Scene.ButtonWindow.GetComponent<TweenPosition>().enabled = false;
		Scene.MainBtn = new List<GameObject> { Label("HomeButton", Scene.ButtonWindow), Label("DogButton", Scene.ButtonWindow) };

		Scene.ValueWindow = Make("ValueWindow", null);
		Scene.CoinText = Label("CoinText", Scene.ValueWindow);
		Scene.StarText = Label("StarText", Scene.ValueWindow);
		// The field CouponText holds the object named GemText; UILabel_SmoothValue finds its
		// UILabel on the same object, so both are added together.
		Scene.CouponText = Make("GemText", Scene.ValueWindow, typeof(UILabel), typeof(UILabel_SmoothValue));
		Scene.GemPanel = Make("GemPanel", Scene.ValueWindow, typeof(UISprite), typeof(TweenScale), typeof(TweenColor));
		TweenScale GemScale = Scene.GemPanel.GetComponent<TweenScale>();
		GemScale.from = new Vector3(1.3f, 1.3f, 1);
		GemScale.duration = 0.2f;
		// The pulse tweens stay disabled until played; only from and duration are set here.
		GemScale.enabled = false;
		TweenColor GemColor = Scene.GemPanel.GetComponent<TweenColor>();
		GemColor.from = new Color(1, 1, 0.5f);
		GemColor.duration = 0.2f;
		GemColor.enabled = false;
		Scene.GemIcon = Make("GemIcon", Scene.GemPanel, typeof(UISprite));

		Scene.SettingWindow = Make("SettingWindow", null);
		Slide(Scene.SettingWindow, 800);
		Scene.SettingWindowTitle = Label("SettingTitle", Scene.SettingWindow);
		Scene.SettingWindowSoundIcon = Make("SoundIcon", Scene.SettingWindow, typeof(UISprite));
		Scene.SettingWindowSoundText = Label("SoundText", Scene.SettingWindow);
		Scene.SettingWindowBGMIcon = Make("BGMIcon", Scene.SettingWindow, typeof(UISprite));
		Scene.SettingWindowBGMText = Label("BGMText", Scene.SettingWindow);
		Scene.SettingWindowLanguageText = Label("LanguageText", Scene.SettingWindow);
		Scene.SettingWindowLanguageValueText = Label("LanguageValue", Scene.SettingWindow);

		Scene.DogWindow = Make("DogWindow", null);
		Slide(Scene.DogWindow, 800);
		Scene.DogWindowTitle = Label("DogTitle", Scene.DogWindow);
		Scene.DogWindowDesc = Label("DogDesc", Scene.DogWindow);
		Scene.DogWindowLuckyBtn = Label("LuckyButton", Scene.DogWindow);
		Scene.DogWindowLackBtn = Label("LackButton", Scene.DogWindow);
		Scene.DogWindowLackLock = Label("LackLock", Scene.DogWindow);

		Scene.MotionList = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			// Entries get MotionIdx 0 to 2, so Motion.Init reads keys ending in 0, 1 and 2, e.g.
			// MotionAlramLack1 for dog 1's second motion.
			GameObject Entry = Make("Motion" + i, null, typeof(Motion));
			Entry.GetComponent<Motion>().MotionIdx = i;
			Entry.GetComponent<Motion>().LockIcon = Make("Lock", Entry, typeof(UISprite));
			Scene.MotionList.Add(Entry);
		}

		Scene.Black = Make("Black", null, typeof(UISprite));

		Scene.TipPanel = Make("TipPanel", null, typeof(UISprite));
		Slide(Scene.TipPanel, -400);
		TweenAlpha TipAlpha = Scene.TipPanel.AddComponent<TweenAlpha>();
		TipAlpha.from = 0f;
		TipAlpha.duration = 0.3f;
		TipAlpha.enabled = false;
		Scene.TipText = Label("TipText", Scene.TipPanel);
		// Deactivated after its label is added, so the tip and its text stay hidden until the
		// scene shows the panel.
		Scene.TipPanel.SetActive(false);
		return Scene;
	}
}
