// Stand-in for the Google Mobile Ads (AdMob) plug-in. Plain stand-in, ad services are not
// rebuilt: a load always succeeds, and a shown video plays through (started, rewarded, closed)
// and must be loaded again.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId)
		{
		}
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition
	{
		Top,
		Bottom
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded;

		// For the host: whether the banner is on screen.
		public bool bShown { get; private set; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
			// OnAdLoaded fires at once, inside LoadAd; the plug-in loads over the network and
			// reports the result later.
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public void Show()
		{
			bShown = true;
			Debug.Log("[banner] shown");
		}

		public void Hide()
		{
			bShown = false;
			Debug.Log("[banner] hidden");
		}
	}

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd MyInstance;
		bool bLoaded;

		public static RewardBasedVideoAd Instance
		{
			get { return MyInstance ?? (MyInstance = new RewardBasedVideoAd()); }
		}

		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<Reward> OnAdRewarded;

		public bool IsLoaded()
		{
			return bLoaded;
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			// No event is raised here; the plug-in reports success or OnAdFailedToLoad only once
			// loading ends.
			bLoaded = true;
		}

		public void Show()
		{
			if (!bLoaded) return;
			bLoaded = false;
			if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
			if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "Reward", Amount = 1 });
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public string MediationAdapterClassName()
		{
			return "StandIn";
		}

		internal static void Reset()
		{
			MyInstance = null;
		}
	}
}
