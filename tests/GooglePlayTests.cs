/*
 * Checks the Google Play wrapper GPManager through sign-in and sign-out, the achievements and
 * leaderboard screens, and reporting progress and scores. It also covers cloud snapshot save and
 * load, storage permission requests and a denied share. Each test begins from Game.Start, and
 * tests that need a signed-in player go through SignedIn. Callbacks append their results to lists,
 * so both the order and the number of calls can be asserted.
 */
using System;
using System.Collections.Generic;
using SA.Android.App;
using SA.Android.GMS.Games;
using SA.Android.Manifest;
using SA.Android.SupportV4.App;
using SA.CrossPlatform.Social;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GooglePlayTests
{
	/// <summary>
	/// False as the second argument is the login that signs in, as the first test shows, and 0.1
	/// seconds of frames lets it finish.
	/// </summary>
	static GPManager SignedIn()
	{
		Game.Start();
		GPManager.Login(null, false);
		Game.Seconds(0.1f);
		return GPManager.Instance;
	}

	[Fact]
	public void LoginSignsInAndSignOutSignsOut()
	{
		Game.Start();
		List<bool> States = new List<bool>();
		// Login with true leaves the player signed out even after frames run, while false signs
		// in. Three entries are expected by the time the third call returns, with no frame run
		// after it.
		GPManager.Login(States.Add, true);
		Game.Seconds(0.1f);
		Assert.False(GPManager.isSignedIn());
		GPManager.Login(States.Add, false);
		Game.Seconds(0.1f);
		Assert.True(GPManager.isSignedIn());
		GPManager.Login(States.Add, true);
		Assert.Equal(new[] { false, false, true }, States);

		GPManager.SignOut();
		Assert.False(GPManager.isSignedIn());
		// After SignOut, a login with true still does not sign back in.
		GPManager.Login(null, true);
		Game.Seconds(0.1f);
		Assert.False(GPManager.isSignedIn());
	}

	[Fact]
	public void AchievementAndLeaderboardScreensOpenAndClose()
	{
		Game.Start();
		GPManager.Instance.ShowAchievementsUI();
		Assert.Equal("achievements", AN_ProxyActivity.Shown.Name);
		// A single frame closes the shown screen, so each screen is checked open before the frame
		// and gone after it.
		Engine.Frame();
		Assert.Null(AN_ProxyActivity.Shown);
		GPManager.Instance.ShowLeaderboardUI();
		Assert.Equal("leaderboards", AN_ProxyActivity.Shown.Name);
		Engine.Frame();
		Assert.Null(AN_ProxyActivity.Shown);
	}

	[Fact]
	public void ProgressAndScoresAreReportedOnlyWhenSignedIn()
	{
		Game.Start();
		// Signed out, both reports are dropped and nothing reaches the achievements or leaderboard
		// clients.
		GPManager.Instance.ReportProgress(GPManager.achievement_bomb, 100, null);
		GPManager.Instance.ReportScore(500, GPManager.leaderboard_gold_score, null);
		Assert.Empty(AN_AchievementsClient.Unlocked);
		Assert.Empty(AN_LeaderboardsClient.Scores);

		GPManager Play = SignedIn();
		Play.ReportProgress(GPManager.achievement_bomb, 100, null);
		Play.ReportScore(500, GPManager.leaderboard_gold_score, null);
		Assert.Equal(new[] { GPManager.achievement_bomb }, AN_AchievementsClient.Unlocked);
		Assert.Equal(500, AN_LeaderboardsClient.Scores[GPManager.leaderboard_gold_score]);
	}

	[Fact]
	public void SaveToCloudSignedOutStartsSignInAndFails()
	{
		Game.Start();
		List<string> Results = new List<string>();
		// Signed out, SaveToCloud reports "True,False" at once and starts a sign-in that completes
		// within the next 0.1 seconds.
		GPManager.Instance.SaveToCloud((bSave, bDone) => Results.Add(bSave + "," + bDone));
		Assert.Equal(new[] { "True,False" }, Results);
		Game.Seconds(0.1f);
		Assert.True(GPManager.isSignedIn());

		// Signed in, but the snapshot can't be opened.
		AN_SnapshotsClient.OpenError = new SA.Foundation.Templates.SA_Error(7, "NETWORK_ERROR");
		GPManager.Instance.SaveToCloud((bSave, bDone) => Results.Add(bSave + "," + bDone));
		Assert.Equal(new[] { "True,False", "True,False" }, Results);
	}

	[Fact]
	public void CloudSaveThenLoadBringsTheSavedValuesBack()
	{
		GPManager Play = SignedIn();
		SecurityPlayerPrefs.SetInt("PayGem", 300);
		SecurityPlayerPrefs.SetInt("Dog", 1);
		List<string> Results = new List<string>();
		Play.SaveToCloud((bSave, bDone) => Results.Add(bSave + "," + bDone));
		Assert.Equal(new[] { "True,True" }, Results);
		AN_SnapshotMetadata Saved = null;
		// Opens the saved snapshot directly to check the metadata the save wrote.
		AN_Games.GetSnapshotsClient().Open(GPManager.savefilename, false, AN_SnapshotsClient.ResolutionPolicy.LAST_KNOWN_GOOD, r => Saved = r.Data.GetMetadata());
		Assert.Equal(2, Saved.ProgressValue);
		Assert.StartsWith("Modified data at: ", Saved.Description);
		Assert.Equal(512, Saved.CoverImage.width);
		// The played time packs the date as month times 1,000,000 plus day times 10,000 plus year,
		// so month, day and year read left to right.
		Assert.Equal(System.DateTime.Now.Year + System.DateTime.Now.Day * 10000 + System.DateTime.Now.Month * 1000000, Saved.PlayedTime);

		SecurityPlayerPrefs.SetInt("PayGem", 0);
		SecurityPlayerPrefs.SetInt("Dog", 0);
		Play.LoadFromCloud((bSave, bDone) => Results.Add(bSave + "," + bDone));
		Assert.Equal(300, SecurityPlayerPrefs.GetInt("PayGem", 0));
		Assert.Equal(1, SecurityPlayerPrefs.GetInt("Dog", 0));
		Assert.Equal("Logo", SceneManager.GetActiveScene().name);
		// Results still holds only the save's entry, so a successful load here writes the saved
		// values back and loads the Logo scene without calling its callback.
		Assert.Single(Results);
	}

	[Fact]
	public void LoadFromCloudFailsSignedOutOrFromAnEmptySnapshot()
	{
		Game.Start();
		List<string> Results = new List<string>();
		GPManager.Instance.LoadFromCloud((bSave, bDone) => Results.Add(bSave + "," + bDone));
		GPManager Play = SignedIn();
		SecurityPlayerPrefs.SetInt("PayGem", 7);
		Play.LoadFromCloud((bSave, bDone) => Results.Add(bSave + "," + bDone));
		AN_SnapshotsClient.OpenError = new SA.Foundation.Templates.SA_Error(7, "NETWORK_ERROR");
		Play.LoadFromCloud((bSave, bDone) => Results.Add(bSave + "," + bDone));

		// Signed out, signed in with no saved snapshot, and an open error each report
		// "False,False", leave PayGem at 7 and load no scene.
		Assert.Equal(new[] { "False,False", "False,False", "False,False" }, Results);
		Assert.Equal(7, SecurityPlayerPrefs.GetInt("PayGem", 0));
		Assert.Equal(string.Empty, SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void DeniedPermissionIsAskedForAndGrantedGoesStraightOn()
	{
		Game.Start();
		int Calls = 0;
		// Without a rationale the callback runs at once and the permission ends up granted. A
		// second request then calls back without showing any dialog.
		GPManager.RequestReadWritePermission(r => Calls++, "Storage, please");
		Assert.Equal(1, Calls);
		Assert.True(GPManager.CheckReadWritePermission());
		GPManager.RequestReadWritePermission(r => Calls++, "Storage, please");
		Assert.Equal(2, Calls);
		Assert.Null(AN_AlertDialog.Shown);
	}

	[Fact]
	public void RationaleDialogYesAsksAndNoCallsBackStillDenied()
	{
		Game.Start();
		// Makes the permission request first show the rationale dialog carrying the given message.
		AN_ActivityCompat.bShowRationale = true;
		List<bool> Granted = new List<bool>();
		GPManager.RequestReadWritePermission(r => Granted.Add(GPManager.CheckReadWritePermission()), "Storage, please");
		Assert.Contains("Storage, please", AN_AlertDialog.Shown.Message);
		// No calls back with the permission still denied, and Yes on the second request calls back
		// with it granted.
		AN_AlertDialog.Shown.Press(false);
		GPManager.RequestReadWritePermission(r => Granted.Add(GPManager.CheckReadWritePermission()), "Storage, please");
		AN_AlertDialog.Shown.Press(true);
		Assert.Equal(new[] { false, true }, Granted);
	}

	[Fact]
	public void DeniedShareShowsTheMessageForTwoSeconds()
	{
		Game.Start();
		// Share is driven as on Android.
		Application.platform = RuntimePlatform.Android;
		AN_ActivityCompat.bShowRationale = true;
		GPManager.Share(0, "Storage, please", "Denied.", "Allow it to share.", null, null, "Look!", "Failed.");
		AN_AlertDialog.Shown.Press(false);
		// The denial joins the two texts with a space, and the lock is checked still set at 1.9
		// seconds and cleared by 2.1 seconds. Nothing is shared.
		Assert.Equal("Denied. Allow it to share.", AN_Preloader.LockedText);
		Game.Seconds(1.9f);
		Assert.NotNull(AN_Preloader.LockedText);
		Game.Seconds(0.2f);
		Assert.Null(AN_Preloader.LockedText);
		Assert.Null(UM_SocialService.LastShared);
	}
}
