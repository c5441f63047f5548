/*
 * Runs Unity Ads and AdMob rewarded video side by side, plus an AdMob bottom banner. Init must run
 * first: it starts both SDKs, attaches the AdMob event handlers, and begins loading a video and
 * the banner. ShowMovieAD picks a ready network and keeps the caller's callback. For AdMob, the
 * handlers turn the started, rewarded and closed events into a ShowResult using the shared flags,
 * then clear the callback. For Unity Ads, the callback goes straight into ShowOptions. The daily
 * play count and the last network used are stored through SecurityPlayerPrefs.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using UnityEngine.Advertisements;

public class ADManager : MonoBehaviour
{
	/// <summary>
	/// Static so the static RequestRewardBasedVideo can refresh it without an instance.
	/// </summary>
	public static RewardBasedVideoAd rewardBasedVideo = null;
	/// <summary>
	/// Callback waiting on the current AdMob show; each handler that reports a result nulls it
	/// afterwards, so it fires at most once per show.
	/// </summary>
	public Action<ShowResult> ADComplete;
	public bool bADRewardStarted = false;
	public bool bADRewarded = false;

	public BannerView banner;
	public bool bShowBanner = false;

	private static ADManager _instance = null;

	/// <summary>
	/// Created on first use as a GameObject that survives scene loads; Awake also assigns itself,
	/// so an ADManager placed in a scene becomes the instance too.
	/// </summary>
	public static ADManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("APManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent(typeof(ADManager)) as ADManager;
			}

			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}

	public void Init()
	{
		if (!Advertisement.isInitialized) //유니티 광고 초기화
		{
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
		}

		// 애드몹 광고 초기화
		string appId = "YOUR_ADMOB_APP_ID";
		MobileAds.Initialize(appId);

		rewardBasedVideo = RewardBasedVideoAd.Instance;
		// Each handler is removed before it is added, so calling Init again, as ShowBannerAD can,
		// does not attach it twice.
		rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

		RequestRewardBasedVideo();
		RequestBanner();
	}

	void RequestBanner()
	{
		// When this stored flag equals 531, no banner is created and banner stays null.
		if (SecurityPlayerPrefs.GetInt("rhkdrh", 0) == 531) return;

		string AdUnitID = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
		banner = new BannerView(AdUnitID, AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		banner.OnAdLoaded -= OnBannerLoadad;
		banner.OnAdLoaded += OnBannerLoadad;
		banner.LoadAd(request);

		Debug.Log("배너 로드 시작");
	}

	/// <summary>
	/// Applies whatever bShowBanner holds at the moment the load finishes.
	/// </summary>
	void OnBannerLoadad(System.Object sender, EventArgs args)
	{
		Debug.Log("배너 로드 완료" + bShowBanner);
		if (bShowBanner) ShowBannerAD();
		else HideBannerAD();
	}

	public static void RequestRewardBasedVideo()
	{
		string AdUnitID = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";

		// Skips the request while a video is already loaded, so a ready ad is not replaced.
		if (RewardBasedVideoAd.Instance == null || RewardBasedVideoAd.Instance.IsLoaded()) return;
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request, AdUnitID);

		Debug.Log("애드몹 재로드");
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);

		if (ADComplete != null)
			ADComplete(ShowResult.Failed);

		ADComplete = null;
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		Debug.Log("HandleRewardBasedVideoStarted event received");
		bADRewardStarted = true;
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		Debug.Log("HandleRewardBasedVideoClosed event received");
		// Starts loading the next video right away, so one is ready for the next show.
		RequestRewardBasedVideo();

		if (ADComplete != null)
		{
			// Rewarded maps to Finished, started but not rewarded to Skipped, and never started to
			// Failed.
			if (bADRewarded)
				ADComplete(ShowResult.Finished);
			else if (bADRewardStarted)
				ADComplete(ShowResult.Skipped);
			else
				ADComplete(ShowResult.Failed);

		}

		bADRewardStarted = false;
		bADRewarded = false;
		ADComplete = null;
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		Debug.Log("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);

		// A reward only counts when a caller is waiting and the amount is positive.
		bADRewarded = false;

		if(ADComplete != null)
		{
			if (amount > 0)
			{
				bADRewarded = true;
			}
		}
	}

	/// <summary>
	/// Example: count 10 falls in the 6–20 tier and, being a multiple of 5 other than 25, adds the
	/// 1_4 bonus. Count 25 takes the 21_25 tier plus the 5_5 bonus. Any count above ADSPLAY_MAX
	/// gives 0. A count of 0 also passes the modulo test.
	/// </summary>
	public static int GetRewardADGemAmount(int RewardADPlayCount)
	{
		int Amount = 0;

		if (RewardADPlayCount > GameData.ADSPLAY_MAX)
			return Amount;

		if (RewardADPlayCount <= 5)
			Amount = GameData.PLZ_DO_NOT_EDIT_FREEGEM_SEEAD_1_5;
		else if (RewardADPlayCount <= 20)
			Amount = GameData.PLZ_DO_NOT_EDIT_FREEGEM_SEEAD_6_20;
		else
			Amount = GameData.PLZ_DO_NOT_EDIT_FREEGEM_SEEAD_21_25;


		if (RewardADPlayCount % 5 == 0)
		{
			if(RewardADPlayCount == 25)
				Amount += GameData.PLZ_DO_NOT_EDIT_FREEGEM_SEEADCOMPLETE_5_5;
			else
				Amount += GameData.PLZ_DO_NOT_EDIT_FREEGEM_SEEADCOMPLETE_1_4;
		}
		return Amount;
	}

	public static bool CanSeeAD()
	{
		// When GPManager.CheckFreeDate accepts the stored time, the play count returns to 0 and
		// the time is stamped again.
		if (GPManager.CheckFreeDate(SecurityPlayerPrefs.GetInt("FreeGem_LastRewardAD", 0)))
		{
			SecurityPlayerPrefs.SetInt("RewardADPlayCount", 0);
			SecurityPlayerPrefs.SetInt("FreeGem_LastRewardAD", GPManager.LocalTime());
			SecurityPlayerPrefs.Save();
		}

		if (SecurityPlayerPrefs.GetInt("RewardADPlayCount", 0) < GameData.ADSPLAY_MAX)
		{
			//유니티 혹은 애드몹
			if (Advertisement.IsReady() || RewardBasedVideoAd.Instance.IsLoaded()) return true;
		}

		return false;
	}

    public void ShowMovieAD(Action<ShowResult> NewCallback, bool bGame = false)
    {
        Debug.Log("광고 로드상황. 유니티 : " + Advertisement.IsReady() + " 애드몹 : " + RewardBasedVideoAd.Instance.IsLoaded());
		
		// Neither network is ready, so the call fails at once and the callback is never stored.
		if (Advertisement.IsReady() == false && RewardBasedVideoAd.Instance.IsLoaded() == false)
		{
			NewCallback(ShowResult.Failed);
			return;
		}

		//뭐든 간에 로드가 완료되었으면 콜백을 달아줌
		bADRewarded = false;
		bADRewardStarted = false;
		ADComplete = NewCallback;

		bool bUnity = false;
		bool bIsReadyUnityAD = Advertisement.IsReady();
		bool bIsReadyAdmobAD = RewardBasedVideoAd.Instance.IsLoaded();

		// If only Unity is ready, Unity is used. If only AdMob is ready, bUnity stays false and
		// AdMob is used. If both are ready, they alternate through LastADSite (0 for Unity, 1 for
		// AdMob), and the first attempt picks one at random, since Range(0, 2) returns 0 or 1.
		if (bIsReadyUnityAD)
		{
			if (!bIsReadyAdmobAD)
				bUnity = true;
			else
			{
				int LastADSite = SecurityPlayerPrefs.GetInt("LastADSite", -1);

				if (LastADSite == -1) //처음 시도일 경우
				{
					if (UnityEngine.Random.Range(0, 2) == 0)
						bUnity = true;

				}
				else if (LastADSite == 1) bUnity = true; //애드몹에서 보여줬으면 유니티로
				else bUnity = false; //유니티에서 보여줬으면 애드몹으로
			}
		}

		if (bUnity)
		{
			Debug.Log("광고 송출 : 유니티");

			SecurityPlayerPrefs.SetInt("LastADSite", 0);
			ShowOptions ShowOption = new ShowOptions();
			// Unity Ads reports through this option, while AdMob reports through the handlers
			// above, so the AdMob handlers no longer hold the callback.
			ShowOption.resultCallback = ADComplete;
			ADComplete = null;
			Advertisement.Show(null, ShowOption);
		}
		else
		{
			Debug.Log("광고 송출 : 애드몹 - " + RewardBasedVideoAd.Instance.MediationAdapterClassName());
			SecurityPlayerPrefs.SetInt("LastADSite", 1);


			//바로 Show 해주면 된다 ㅇㅅㅇ
			RewardBasedVideoAd.Instance.Show();
		}
    }

	public void ShowBannerAD()
	{
		if (SecurityPlayerPrefs.GetInt("rhkdrh", 0) == 531) return;

		// Init also requests a video again, not only the banner.
		if (banner == null)
			Init();
		
		if(banner != null)
			banner.Show();
	}

	public void HideBannerAD()
	{
		// Does nothing if no banner was ever created.
		if (banner != null)
			banner.Hide();
	}
}
