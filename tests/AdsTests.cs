/*
 * Exercises ADManager's banner and rewarded-video flow, and GPManager's free-gem caps, network
 * time and date packing. Rewarded-video results reach the test through the callback given to
 * ShowMovieAD or put in ADComplete. Dates are compared as the packed integers that GPManager
 * produces.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class AdsTests
{
	[Fact]
	public void BannerShowsHidesAndIsNotMadeAfterNoAdsPurchase()
	{
		Game.Start();
		ADManager Ads = ADManager.Instance;
		Ads.Init();
		Assert.False(Ads.banner.bShown);
		Ads.bShowBanner = true;
		Ads.Init();
		Assert.True(Ads.banner.bShown);
		Ads.HideBannerAD();
		Assert.False(Ads.banner.bShown);
		Ads.ShowBannerAD();
		Assert.True(Ads.banner.bShown);

		// With a frame run between SandaManager.Init and the approval, buying the 300-gem product
		// hides the banner and stops ShowBannerAD from bringing it back.
		SandaManager.Instance.Init();
		UnityEngine.Engine.Frame();
		UnityPurchasing.ApprovePurchase(SandaManager.kProductIDGem300);
		Assert.False(Ads.banner.bShown);
		Ads.ShowBannerAD();
		Assert.False(Ads.banner.bShown);

		// The purchase still holds after a restart, so Init makes no banner at all.
		Game.Restart();
		ADManager.Instance.Init();
		ADManager.Instance.ShowBannerAD();
		Assert.Null(ADManager.Instance.banner);
	}

	[Fact]
	public void RewardedVideoFailsAtOnceWhenNeitherNetworkIsReady()
	{
		Game.Start();
		List<ShowResult> Results = new List<ShowResult>();
		// Without Init neither network is ready, so the callback gets Failed at once and
		// ADComplete is left empty.
		ADManager.Instance.ShowMovieAD(Results.Add);
		Assert.Equal(new[] { ShowResult.Failed }, Results);
		Assert.Null(ADManager.Instance.ADComplete);
	}

	[Fact]
	public void RewardedVideoNetworksTakeTurnsAndFinish()
	{
		Game.Start();
		ADManager.Instance.Init();
		List<ShowResult> Results = new List<ShowResult>();
		List<int> Sites = new List<int>();
		for (int i = 0; i < 3; i++)
		{
			ADManager.Instance.ShowMovieAD(Results.Add);
			// LastADSite must flip between two values, so a site s is followed by 1 - s and then
			// by s again.
			Sites.Add(SecurityPlayerPrefs.GetInt("LastADSite", -1));
			// A later AdMob load failure reports nothing more.
			ADManager.Instance.HandleRewardBasedVideoFailedToLoad(null, new AdFailedToLoadEventArgs { Message = "No fill" });
		}
		Assert.Equal(new[] { ShowResult.Finished, ShowResult.Finished, ShowResult.Finished }, Results);
		Assert.Equal(1 - Sites[0], Sites[1]);
		Assert.Equal(Sites[0], Sites[2]);
	}

	[Fact]
	public void RewardedVideoResultFollowsWhatTheVideoDid()
	{
		Game.Start();
		ADManager Ads = ADManager.Instance;
		List<ShowResult> Results = new List<ShowResult>();
		Ads.ADComplete = Results.Add;
		// A start, then a reward of amount 0, then a close ends as Skipped. A close with nothing
		// started ends as Failed. Of the two load failures, only the first adds a result.
		Ads.HandleRewardBasedVideoStarted(null, EventArgs.Empty);
		Ads.HandleRewardBasedVideoRewarded(null, new Reward { Type = "Gem", Amount = 0 });
		Ads.HandleRewardBasedVideoClosed(null, EventArgs.Empty);
		Ads.ADComplete = Results.Add;
		Ads.HandleRewardBasedVideoClosed(null, EventArgs.Empty);
		Ads.ADComplete = Results.Add;
		Ads.HandleRewardBasedVideoFailedToLoad(null, new AdFailedToLoadEventArgs { Message = "No fill" });
		Ads.HandleRewardBasedVideoFailedToLoad(null, new AdFailedToLoadEventArgs { Message = "No fill" });

		Assert.Equal(new[] { ShowResult.Skipped, ShowResult.Failed, ShowResult.Failed }, Results);
	}

	[Fact]
	public void CanSeeADStopsAtTheMaximumAndResetsOnANewDay()
	{
		Game.Start();
		ADManager.Instance.Init();
		// On today's date a count of ADSPLAY_MAX - 1 still allows a view and ADSPLAY_MAX refuses
		// one. A last date of yesterday allows views again and resets the count to 0.
		SecurityPlayerPrefs.SetInt("FreeGem_LastRewardAD", GPManager.LocalTime());
		SecurityPlayerPrefs.SetInt("RewardADPlayCount", GameData.ADSPLAY_MAX - 1);
		Assert.True(ADManager.CanSeeAD());
		SecurityPlayerPrefs.SetInt("RewardADPlayCount", GameData.ADSPLAY_MAX);
		Assert.False(ADManager.CanSeeAD());

		SecurityPlayerPrefs.SetInt("FreeGem_LastRewardAD", GPManager.ToIntDate(DateTime.Now.AddDays(-1)));
		Assert.True(ADManager.CanSeeAD());
		Assert.Equal(0, SecurityPlayerPrefs.GetInt("RewardADPlayCount", -1));
	}

	[Fact]
	public void RewardGemsFollowTheTable()
	{
		// The expected sums read as a base per view plus a bonus at the last view of each band:
		// view 5 adds 15, view 20 adds 15 and view 25 adds 30. From view 26 on, nothing is paid.
		Assert.Equal(15, ADManager.GetRewardADGemAmount(1));
		Assert.Equal(15 + 15, ADManager.GetRewardADGemAmount(5));
		Assert.Equal(10, ADManager.GetRewardADGemAmount(6));
		Assert.Equal(10 + 15, ADManager.GetRewardADGemAmount(20));
		Assert.Equal(5, ADManager.GetRewardADGemAmount(21));
		Assert.Equal(5 + 30, ADManager.GetRewardADGemAmount(25));
		Assert.Equal(0, ADManager.GetRewardADGemAmount(26));
	}

	[Fact]
	public void FreeGemsAddUpToTheMaximum()
	{
		Game.Start();
		Assert.Equal(50, GPManager.GiveFreeGem(50));
		Assert.Equal(0, GPManager.GiveFreeGem(-5));
		// With FreeGem 10 short of PROFIT_MAX, a gift of 50 pays only the 10 that fit, and later
		// gifts pay 0. A negative gift also pays 0.
		SecurityPlayerPrefs.SetInt("FreeGem", GameData.PROFIT_MAX - 10);
		Assert.Equal(10, GPManager.GiveFreeGem(50));
		Assert.Equal(GameData.PROFIT_MAX, SecurityPlayerPrefs.GetInt("FreeGem", 0));
		Assert.Equal(0, GPManager.GiveFreeGem(1));
	}

	[Fact]
	public void DailyFreeGemsAreGivenOnceADay()
	{
		Game.Start();
		// The first daily gift pays 50 and stores today's LocalTime under its key. A second call
		// on the same day returns -1 and adds nothing to FreeGem.
		Assert.Equal(50, GPManager.GiveFreeGem("FreeGem_Daily", 50));
		Assert.Equal(GPManager.LocalTime(), SecurityPlayerPrefs.GetInt("FreeGem_Daily", 0));
		Assert.Equal(-1, GPManager.GiveFreeGem("FreeGem_Daily", 50));
		Assert.Equal(50, SecurityPlayerPrefs.GetInt("FreeGem", 0));
		Assert.False(GPManager.CheckFreeDate(string.Empty));
	}

	[Fact]
	public void NetworkTimeComesFromTheTimeServerAndIsStored()
	{
		Game.Start();
		DateTime Now = GPManager.NtpTime();
		Assert.InRange((DateTime.UtcNow - Now).TotalSeconds, -5, 5);
		Assert.Equal(GPManager.ToIntDate(Now), SecurityPlayerPrefs.GetInt("FreeGem_LastNTP", 0));
	}

	[Fact]
	public void WithoutNetworkTimeFreeDatesAreRefused()
	{
		Game.Start();
		// With the time server stopped, NtpTime falls back to the fixed date below, and both the
		// date check and the daily gift refuse.
		Game.StopTimeServer();
		Assert.Equal(new DateTime(1900, 9, 19), GPManager.NtpTime());
		Assert.False(GPManager.CheckFreeDate(0));
		Assert.Equal(-1, GPManager.GiveFreeGem("FreeGem_Daily", 50));
	}

	[Fact]
	public void DatesPackAsYearMonthDayHourAndClampBadInput()
	{
		DateTime When = new DateTime(2024, 3, 15, 14, 0, 0);
		// Two digits each for year, month, day and hour: 2024-03-15 14:00 packs to 24*1000000 +
		// 3*10000 + 15*100 + 14 = 24031514.
		Assert.Equal(24031514, GPManager.ToIntDate(When));
		Assert.Equal(When, GPManager.ToDateInt(24031514));
		// Unpacking clamps each part. Day 31 of February 2024 becomes 29. In 991399 the year is
		// 00, month 99 becomes 12, day 13 stays, and hour 99 becomes 23.
		Assert.Equal(new DateTime(2024, 2, 29), GPManager.ToDateInt(24023100));
		Assert.Equal(new DateTime(2000, 12, 13, 23, 0, 0), GPManager.ToDateInt(991399));
	}
}
