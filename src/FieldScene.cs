/*
 * Runs a scene with a dog, a sliding button bar, a settings window, a dog-selection window, a
 * value display and a timed tip. Start sets up language, ads, sound, 2D gravity, effect managers,
 * the dog and its motions, then localizes labels and schedules the tip. Later handlers read and
 * write SecurityPlayerPrefs keys and call InitLocalize or UpdateValueRelated again to refresh the
 * UI. Both windows share ButtonWindow's TweenPosition: opening plays it forward and closing plays
 * it in reverse. Gem effects call PlayGemPanel once per particle, which counts the gem label up to
 * the saved total.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldScene : MonoBehaviour {	
	/// <summary>
	/// Index into MyGameData.LocaleList; Start maps the system language to 1 Korean, 2 Japanese, 3
	/// Chinese and 0 for anything else, and OnClickSettingLanguage saves it under "djsdj".
	/// </summary>
	public int LangCode;
	
	public static int DefaultLang = 1; // default:1	
	public GameObject MyDog;
	public GameObject ButtonWindow;
	public GameObject ValueWindow;
	public GameObject SettingWindow;
	public GameData MyGameData;
	public PrefabData MyPrefabData;
	public GameObject MySoundManagerObj;
	private SoundManager MySoundManager;
	/// <summary>
	/// Mirrors the last value passed to OnApplicationPause.
	/// </summary>
	public bool bPaused;

	public GameObject CoinText;
	public GameObject StarText;
	public GameObject CouponText;
	/// <summary>
	/// The two tweens are cached in Start and replayed by PlayGemPanel, so PlayGemPanel relies on
	/// Start having run first.
	/// </summary>
	public GameObject GemPanel; private TweenScale GemPanelTS; private TweenColor GemPanelTC;
	public GameObject GemIcon;

	public GameObject SettingWindowTitle;
	public GameObject SettingWindowSoundIcon;
	public GameObject SettingWindowSoundText;
	public GameObject SettingWindowBGMIcon;
	public GameObject SettingWindowBGMText;
	public GameObject SettingWindowLanguageText;
	public GameObject SettingWindowLanguageValueText;

	public GameObject DogWindow;
	public GameObject DogWindowTitle;
	public GameObject DogWindowLuckyBtn;
	public GameObject DogWindowLackBtn;
	public GameObject DogWindowLackLock;
	public GameObject DogWindowDesc;

	/// <summary>
	/// Only entries 0 and 1 get localized text (indexes 69 and 128); any further entries keep their
	/// text.
	/// </summary>
	public List<GameObject> MainBtn;
	/// <summary>
	/// Each entry's Motion component is re-initialized with the saved "Dog" index by InitMotions.
	/// </summary>
	public List<GameObject> MotionList;

	public GameObject Black;

	private EffectManager MyEffectManager;
	private UIEffectManager MyUIEffectManager;

	// For Tip
	public GameObject TipPanel;
	public GameObject TipText;

	void Start () {
        Time.timeScale = 1.0f;        
        Application.targetFrameRate = 60;
		GPManager.LastBackBtnClickTime = 0f;
		// Language Init
		LangCode = SecurityPlayerPrefs.GetInt("djsdj", -1);	
		if(LangCode == -1) // 처음에는 게임 언어 환경에 맞게 설정 
		{
			if(Application.systemLanguage == SystemLanguage.Korean) 
			{
				LangCode = 1;
			}
			else if(Application.systemLanguage == SystemLanguage.Japanese)
			{
				LangCode = 2;
			}
			else if(Application.systemLanguage == SystemLanguage.Chinese)
			{
				LangCode = 3;
			}
			else
			{
				LangCode = 0;
			}
		}
		if(ADManager.Instance != null)
		{			
			ADManager.Instance.bShowBanner = true;
			ADManager.Instance.Init ();
		}
		InitSound();
		// Physics2D.gravity is global, so this strong downward pull applies to every 2D body for
		// the rest of the run, not only to this scene's objects.
		Physics2D.gravity = new Vector2(0, -300); 
		MyEffectManager = gameObject.GetComponent<EffectManager> ();
		if (MyEffectManager != null) {
			MyEffectManager.Init ();
		}
		MyUIEffectManager = gameObject.GetComponent<UIEffectManager> ();
		if (MyUIEffectManager != null) {
			MyUIEffectManager.Init (GemPanel);
		}

		if( MyDog.GetComponent<MainDog>() != null)
		{
			MyDog.GetComponent<MainDog>().InitDog(SecurityPlayerPrefs.GetInt("Dog", 0), MyPrefabData);
		}

		SettingWindow.SetActive (false);
		DogWindow.SetActive (false);

		PlayBlackFade (true);
		InitMotions (true);
		GemPanelTS = GemPanel.GetComponent<TweenScale> ();
		GemPanelTC = GemPanel.GetComponent<TweenColor> ();

		InitLocalize ();

		// The bar tweens from its current spot to 150 units to the right; opening a window plays
		// it forward, and closing plays it back.
		ButtonWindow.GetComponent<TweenPosition> ().from = new Vector3( ButtonWindow.transform.localPosition.x, ButtonWindow.transform.localPosition.y, 0);
		ButtonWindow.GetComponent<TweenPosition> ().to = new Vector3( ButtonWindow.transform.localPosition.x + 150, ButtonWindow.transform.localPosition.y, 0);

		UpdateValueRelated ();

		// Cancelling first drops any pending calls with these names. The tip then shows at 1s,
		// starts fading at 3.7s through CloseTip, and is deactivated at 4s.
		CancelInvoke ("ShowTip");
		CancelInvoke ("CloseTip");
		CancelInvoke ("HideTip");
		Invoke ("ShowTip", 1.0f);
		Invoke ("HideTip", 4.0f);
		Invoke ("CloseTip", 3.7f);
	}

	/// <summary>
	/// AddMissingComponent reuses an existing TweenAlpha, so ResetToBeginning is needed to restart
	/// it. Fade-in runs 0.8s from alpha 1 to 0 and then hides the overlay. Fade-out runs 0.4s from
	/// 0 to 1 and clears onFinished, so the overlay stays visible.
	/// </summary>
	private void PlayBlackFade(bool FadeIn)
	{
		Black.SetActive (true);
		if (Black != null) {
			TweenAlpha TA = NGUITools.AddMissingComponent<TweenAlpha>(Black);
			if (FadeIn) {
				TA.duration = 0.8f;
				TA.from = 1.0f;
				TA.to = 0f;
			} else {
				TA.duration = 0.4f;
				TA.from = 0f;
				TA.to = 1.0f;
			}
			TA.ResetToBeginning ();
			TA.PlayForward ();
			if (FadeIn) {
				TA.SetOnFinished (HideBlack);
			} else {
				TA.onFinished.Clear ();
			}
		}
	}

	public void HideBlack() 
	{
		Black.SetActive (false);
	}

	/// <summary>
	/// bChangedDog is passed straight to each Motion; Start and SetDog pass true, and
	/// UpdateValueRelated passes false.
	/// </summary>
	private void InitMotions(bool bChangedDog) {
		int idx = SecurityPlayerPrefs.GetInt("Dog", 0);
		for (int i = 0; i < MotionList.Count; i ++) {
			if (MotionList [i] != null) {
				Motion motion = MotionList [i].GetComponent<Motion>();
				if (motion != null) {
					motion.Init (idx, bChangedDog, false);
				}				
			}
		}

	}

	/// <summary>
	/// It is called again after each sound toggle to refresh the icons. Because it also calls
	/// PlayBGM(1, 0.4f) whenever BGM is on, toggling sound effects while BGM is on starts BGM
	/// again.
	/// </summary>
	private void InitSound() {
		if (MySoundManagerObj != null) {
			MySoundManager = MySoundManagerObj.GetComponent<SoundManager>();

			if(SoundManager.IsBGMOn())
			{
				if(MySoundManager != null)
				{
					MySoundManager.PlayBGM(1, 0.4f);
				}
				SettingWindowBGMIcon.GetComponent<UISprite>().spriteName = "musicon";
			}
			else
			{
				SettingWindowBGMIcon.GetComponent<UISprite>().spriteName = "musicoff";
			}
			
			if(SoundManager.IsSoundEffectOn())
			{
				SettingWindowSoundIcon.GetComponent<UISprite>().spriteName = "soundon";
			}
			else
			{
				SettingWindowSoundIcon.GetComponent<UISprite>().spriteName = "soundoff";
			}
		}
	}

	public void PlaySfx(int idx, float NewFadeIn = 0f, float NewFadeOut = 0f, float Pitch = 1.0f, float Volume = 1.0f) 
	{
		if(MySoundManager != null)
		{
			MySoundManager.PlaySfx(idx, NewFadeIn, NewFadeOut, Pitch, Volume);
		}
	}	

	#region Locale
	/// <summary>
	/// Returns an empty string when the index is past the current language's list. InitLocalize and
	/// GetShareMessage index LocaleText directly, so they rely on their entries existing.
	/// </summary>
	public string GetLocaleText(int TextIndex)
	{
		if( TextIndex < MyGameData.LocaleList[LangCode].LocaleText.Count )
		{
			return MyGameData.LocaleList[LangCode].LocaleText[TextIndex];
		}
		return string.Empty;
	}

	private void InitLocalize()
	{
		for(int i=0; i<MainBtn.Count; i++)
		{
			switch(i)
			{
			case 0:
				MainBtn[i].GetComponent<UILabel>().text = GetLocaleText (69);
				break;
			case 1:
				MainBtn[i].GetComponent<UILabel>().text = GetLocaleText (128);
				break;
			}
		}
		
		SettingWindowTitle.GetComponent<UILabel> ().text = MyGameData.LocaleList [LangCode].LocaleText [56];
		SettingWindowLanguageText.GetComponent<UILabel> ().text = MyGameData.LocaleList [LangCode].LocaleText [59];
		// Shows one glyph per language code; a code outside 0..3 leaves the label unchanged.
		if (LangCode == 0) {
			SettingWindowLanguageValueText.GetComponent<UILabel> ().text = "A";
		}else if (LangCode == 1) {
			SettingWindowLanguageValueText.GetComponent<UILabel> ().text = "ㅎ";
		}else if (LangCode == 2) {
			SettingWindowLanguageValueText.GetComponent<UILabel> ().text = "あ";
		}else if (LangCode == 3) {
			SettingWindowLanguageValueText.GetComponent<UILabel> ().text = "中文";
		}
		SettingWindowSoundText.GetComponent<UILabel> ().text =MyGameData.LocaleList [LangCode].LocaleText [57];
		SettingWindowBGMText.GetComponent<UILabel> ().text =MyGameData.LocaleList [LangCode].LocaleText [58];

		DogWindowTitle.GetComponent<UILabel> ().text = MyGameData.LocaleList [LangCode].LocaleText [128];
		DogWindowDesc.GetComponent<UILabel> ().text = MyGameData.LocaleList [LangCode].LocaleText [129];
		DogWindowLuckyBtn.GetComponent<UILabel> ().text = MyGameData.LocaleList [LangCode].LocaleText [130];
		DogWindowLackBtn.GetComponent<UILabel> ().text = MyGameData.LocaleList [LangCode].LocaleText [131];
		DogWindowLackLock.GetComponent<UILabel> ().text = MyGameData.LocaleList [LangCode].LocaleText [133];
		// Random.Range with int arguments excludes the upper bound, so this yields 0 or 1 and
		// picks text 183 or 184 about evenly.
		if (Random.Range (0, 2) == 0) {
			TipText.GetComponent<UILabel> ().text = GetLocaleText (183);
		} else {		
			TipText.GetComponent<UILabel> ().text = GetLocaleText (184);		
		}
	}

	#endregion Locale

	/// <summary>
	/// Both tweens are reset before playing, so a repeated call replays the slide and fade from the
	/// start.
	/// </summary>
	private void ShowTip() {
		if(Random.Range(0, 2) == 0) {
			TipText.GetComponent<UILabel> ().text = GetLocaleText (183);
		} else {		
			TipText.GetComponent<UILabel> ().text = GetLocaleText (184);		
		}

		TipPanel.GetComponent<TweenPosition> ().ResetToBeginning ();
		TipPanel.GetComponent<TweenPosition> ().PlayForward ();

		TipPanel.GetComponent<TweenAlpha> ().ResetToBeginning ();
		TipPanel.GetComponent<TweenAlpha> ().PlayForward ();
		TipPanel.SetActive (true);
	}

	private void CloseTip() {
		TipPanel.GetComponent<TweenAlpha> ().PlayReverse ();
	}

	/// <summary>
	/// Cancels both pending timers so that hiding early leaves no later fade or hide call.
	/// </summary>
	private void HideTip()
	{
		CancelInvoke ("CloseTip");
		CancelInvoke ("HideTip");
		TipPanel.SetActive (false);
	}

	#region Effect

	/// <summary>
	/// Forwards to EffectManager and returns the object it creates; the completion callback
	/// receives an int.
	/// </summary>
	public GameObject PlayEffect(int id, Vector3 EffectPos, Vector3 DestPos = default(Vector3), System.Action<int> EffectCompleted = null, float EffectScale = 1f, int EffectRot = 0)
	{
		return MyEffectManager.PlayEffect (id, EffectPos, DestPos, EffectCompleted, EffectScale, EffectRot);
	}

	public void PlayUIEffect(int id, Vector3 EffectPos, Vector3 DestPos = default(Vector3), int Depth = 0, System.Action EffectCompleted = null, float EffectScale = 1f, int EffectRot = 0)
	{
		MyUIEffectManager.PlayEffect (id, EffectPos, DestPos, Depth, EffectCompleted, EffectScale, EffectRot);
	}

	/// <summary>
	/// Plays one sound at pitch 2 and half volume, then starts Amount UI effects (id 0, depth 25),
	/// each calling PlayGemPanel when it finishes. For example, Amount 3 bounces the panel three
	/// times, and Amount 0 plays only the sound.
	/// </summary>
	public void PlayGemEffect(Vector3 StartPos, Vector3 DestPos, int Amount) {
		PlaySfx (31, 0f, 0f, 2f, 0.5f); 
		for (int i = 0; i < Amount; i++) {
			MyUIEffectManager.PlayEffect (0, StartPos, DestPos, 25, PlayGemPanel, 1f, 0);
		}
	}

	/// <summary>
	/// Counts from the number shown in CouponText to FreeGem plus PayGem over 0.3s, and plays sound
	/// 37 only when PlaySmoothValue returns true. int.Parse works here because UpdateValueWindow
	/// writes this label without digit separators.
	/// </summary>
	public void PlayGemPanel ()
	{
		if(GemPanel != null)
		{
			GemPanelTS.method = UITweener.Method.BounceIn;
			GemPanelTS.ResetToBeginning();
			GemPanelTS.PlayForward();

			GemPanelTC.ResetToBeginning();
			GemPanelTC.PlayForward();
			int NewValue = SecurityPlayerPrefs.GetInt("FreeGem", 0) + SecurityPlayerPrefs.GetInt("PayGem", 0);
			if(CouponText.GetComponent<UILabel_SmoothValue>().PlaySmoothValue(int.Parse (CouponText.GetComponent<UILabel>().text), NewValue, 0, 0.3f)) {
				PlaySfx(37, 0f, 0, 1.0f, 0.5f); 
			}
		}
	}

	#endregion Effect

	/// <summary>
	/// Escape is Android's back key. The 0.3s debounce uses unscaled time, so it works even when
	/// timeScale is 0. The timestamp is static on GPManager and is reset in Start. The settings
	/// window closes first, then the dog window; otherwise the scene quits.
	/// </summary>
	void Update () 
	{				
		// 폰 백버튼 누른 경우
		if (Application.platform == RuntimePlatform.Android &&  Input.GetKey (KeyCode.Escape) == true && GPManager.LastBackBtnClickTime + 0.3f < Time.unscaledTime )
		{
			GPManager.LastBackBtnClickTime = Time.unscaledTime;
			if (SettingWindow.activeInHierarchy == true) {
				OnClickSettingWindowClose();
			} else if (DogWindow.activeInHierarchy == true) {
				OnClickDogWindowClose();
			} else {
				OnClickQuit();
			}
			return;
		}
	}

	public void OnClickBackHouse()
	{		
		LoadingScene.LoadScene("Main");
	}

	/// <summary>
	/// With no window open, it only leaves the scene on Android; on other platforms it does
	/// nothing.
	/// </summary>
	public void OnClickQuit() {
		if (SettingWindow.activeInHierarchy == true) {
			OnClickSettingWindowClose();
		} else if (DogWindow.activeInHierarchy == true) {
			OnClickDogWindowClose();
		} else if (Application.platform == RuntimePlatform.Android) {
			OnClickBackHouse ();
		}
	}

	private void OnApplicationFocus (bool focusStatus) 
	{
		if (focusStatus) {			
		}
	}

	public void OnApplicationPause(bool paused)
	{		
		if(paused)
		{			
			bPaused = true;
		}
		else
		{		
			bPaused = false;
		}
	}

	#region Related to Windows

	public void UpdateValueRelated() {
		UpdateValueWindow ();
		InitMotions (false);
	}

	private void UpdateValueWindow() 
	{		
		if (CoinText != null) {
			// Formats with digit grouping, e.g. 1234567 becomes "1,234,567".
			CoinText.GetComponent<UILabel>().text = SecurityPlayerPrefs.GetInt("rhfem", 0).ToString("#,##0");
		}
		if (StarText != null) {
			StarText.GetComponent<UILabel>().text = SecurityPlayerPrefs.GetInt("tmxk", 0).ToString();
		}
		if (CouponText != null) {			
			CouponText.GetComponent<UILabel>().text = (SecurityPlayerPrefs.GetInt("FreeGem", 0) + SecurityPlayerPrefs.GetInt("PayGem", 0)).ToString();
		}
	}
	
	public void CloseWindows() {
		OnClickSettingWindowClose();
		OnClickDogWindowClose ();
	}

	/// <summary>
	/// It starts closing any open window first. onFinished is cleared so a HideDogWindow callback
	/// left from an earlier close cannot deactivate the window at the end of this opening tween.
	/// </summary>
	public void OnClickDogWindow() {
		if(!DogWindow.activeInHierarchy) {
			CloseWindows ();

			DogWindow.GetComponent<TweenPosition>().PlayForward();
			DogWindow.GetComponent<TweenPosition>().onFinished.Clear();
			ButtonWindow.GetComponent<TweenPosition>().PlayForward();
			// The lock shows unless the stored "Lack" value equals 531, the same test
			// OnClickDogLack uses.
			if (SecurityPlayerPrefs.GetInt("Lack", 0) != 531) {
				DogWindowLackLock.SetActive(true);
			} else {
				DogWindowLackLock.SetActive(false);
			}
			DogWindow.SetActive (true);			
		}
	}

	/// <summary>
	/// The window stays active until the reverse tween ends; then SetOnFinished calls
	/// HideDogWindow.
	/// </summary>
	public void OnClickDogWindowClose() {
		if (DogWindow.activeInHierarchy) {
			DogWindow.GetComponent<TweenPosition>().PlayReverse();
			DogWindow.GetComponent<TweenPosition>().SetOnFinished(HideDogWindow);
			ButtonWindow.GetComponent<TweenPosition>().PlayReverse();
		}
	}

	public void HideDogWindow() {
		DogWindow.SetActive (false);
	}

	public void OnClickDogLucky() {
		SetDog (0);
	}

	/// <summary>
	/// Ignored unless "Lack" equals 531, so dog 1 can only be chosen when the lock is hidden.
	/// </summary>
	public void OnClickDogLack() {
		if (SecurityPlayerPrefs.GetInt("Lack", 0) == 531) {
			SetDog(1);
		}
	}

	/// <summary>
	/// Selecting the dog already saved does nothing. Otherwise it saves the index, reloads motions
	/// and the dog (only when MainDog exists), relocalizes (which also re-rolls the tip text),
	/// refreshes the values and closes the window.
	/// </summary>
	public void SetDog(int idx) {

		if (idx == SecurityPlayerPrefs.GetInt("Dog", 0)) return;

		SecurityPlayerPrefs.SetInt ("Dog", idx);
		if( MyDog.GetComponent<MainDog>() != null)
		{
			InitMotions (true);
			MyDog.GetComponent<MainDog>().InitDog(idx, MyPrefabData);
		}

		InitLocalize ();
		UpdateValueRelated ();
		OnClickDogWindowClose ();
	}

	/// <summary>
	/// Unlike OnClickDogWindow, it refuses to open while any window is active instead of closing
	/// it.
	/// </summary>
	public void OnClickSettingWindow() {
		if(!SettingWindow.activeInHierarchy && !IsUIWindowActivated()) {

			SettingWindow.GetComponent<TweenPosition>().PlayForward();
			SettingWindow.GetComponent<TweenPosition>().onFinished.Clear();
			ButtonWindow.GetComponent<TweenPosition>().PlayForward();
			SettingWindow.SetActive (true);			
		}
	}
	
	public void OnClickSettingWindowClose() {
		if (SettingWindow.activeInHierarchy) {
			SettingWindow.GetComponent<TweenPosition>().PlayReverse();
			SettingWindow.GetComponent<TweenPosition>().SetOnFinished(HideSettingWindow);
			ButtonWindow.GetComponent<TweenPosition>().PlayReverse();
		}
	}

	public void HideSettingWindow() {
		SettingWindow.SetActive (false);
	}

	/// <summary>
	/// Flips the BGM mute state, then InitSound reads the new state to update the icon.
	/// </summary>
	public void OnClickSettingBGM()
	{
		if(SoundManager.IsBGMOn())
        {
			MySoundManager.MuteBGM(true);
        }
        else
        {
            MySoundManager.MuteBGM(false);
        }
		InitSound ();
	}

	public void OnClickSettingSoundEffect()
	{		 
		if(SoundManager.IsSoundEffectOn())
        {
			MySoundManager.MuteSE(true);
        }
        else
        {
            MySoundManager.MuteSE(false);
        }
		InitSound ();
	}

	/// <summary>
	/// Cycles 0→1→2→3→0 and saves at once; a code outside 0..3 is saved unchanged.
	/// </summary>
	public void OnClickSettingLanguage()
	{
		if (LangCode == 0) {
			LangCode = 1;
		} else if(LangCode == 1) {
			LangCode = 2;
		} else if (LangCode == 2) {
			LangCode = 3;
		} else if (LangCode == 3) {
			LangCode = 0;
		}
		SecurityPlayerPrefs.SetInt ("djsdj", LangCode);
		SecurityPlayerPrefs.Save();	
		InitLocalize ();
	}

	#endregion

	public bool IsUIWindowActivated()
	{		
		if(DogWindow.activeInHierarchy || SettingWindow.activeInHierarchy) return true;
		return false;
	}

	#region Share
	/// <summary>
	/// -1 stands for no dog or no MainDog. The message is text 236 plus the app link; while a
	/// motion plays it gets the prefix "[name] ", where name is text 141 + 2*idx (idx 3 gives entry
	/// 147).
	/// </summary>
	private string GetShareMessage()
	{	
		int PlayMotionIdx = -1;
		if(MyDog != null && MyDog.GetComponent<MainDog>() != null) PlayMotionIdx = MyDog.GetComponent<MainDog>().PlayingMotionIdx;	
		string ShareMessage = string.Empty;
		string AppLink = MainScene.GetAppLink(LangCode);
		if(PlayMotionIdx == -1)
		{
			ShareMessage = MyGameData.LocaleList[LangCode].LocaleText[236] + AppLink;
		}
		else
		{
			ShareMessage = "[" + MyGameData.LocaleList[LangCode].LocaleText[141+PlayMotionIdx*2] + "] " + MyGameData.LocaleList[LangCode].LocaleText[236] + AppLink;
		}
		return ShareMessage;
	}

	/// <summary>
	/// The first argument picks the channel: 0 here, 1 Facebook, 2 Twitter; the last text is 351
	/// here and 350 for the other two.
	/// </summary>
	public void OnClickShareCommon()
	{
		GPManager.Share(0, GetLocaleText(292), GetLocaleText(293), GetLocaleText(294), null, null, GetShareMessage(), GetLocaleText(351));		
	}

	public void OnClickShareFacebook()
	{
		GPManager.Share(1, GetLocaleText(292), GetLocaleText(293), GetLocaleText(294), null, null, GetShareMessage(), GetLocaleText(350));		
	}

	public void OnClickShareTwitter()
	{
		GPManager.Share(2, GetLocaleText(292), GetLocaleText(293), GetLocaleText(294), null, null, GetShareMessage(), GetLocaleText(350));		
	}
	#endregion Share
}
