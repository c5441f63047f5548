/*
 * Wraps Google Play Games sign-in, achievements, leaderboards and snapshot cloud save/load behind
 * static and singleton calls. It also hands out a once-per-day free gem reward, guarded by a local
 * clock that is cross-checked against a network time query. It shares a screenshot through a
 * native share dialog after asking for Android storage permissions. The cloud calls report through
 * the shared static CloudComplete callback. The share flow parks its arguments in static fields
 * first, so the permission callback can pick them up later. Every async step reports only through
 * delegates handed to the plugin clients; none of the methods blocks waiting for those results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;

using SA.Android.App;
using SA.Android.Content;
using SA.Android.GMS.Games;
using SA.Android.GMS.Auth;
using SA.Android.GMS.Common;
using SA.Android.GMS.Drive;
using SA.Android.Content.Pm;
using SA.Android.Manifest;
using SA.Android.OS;
using SA.Android.SupportV4.App;
using SA.CrossPlatform.Social;
using SA.Foundation.Templates;
using SA.Foundation.Utility;

using UnityEngine.SocialPlatforms;

public class GPManager : MonoBehaviour {
    // Leaderboard
    public const string leaderboard_gold_score = "com.RENVOFEN.FeeDog.ios.leader_gold";
    /// <summary>
    /// Leaderboard ID strings of the kind ReportScore takes as its board argument.
    /// </summary>
    public const string leaderboard_combo_score = "com.RENVOFEN.FeeDog.ios.leader_combo";
    public const string leaderboard_star_score = "com.RENVOFEN.FeeDog.ios.leader_star";
    public const string leaderboard_level_score = "com.RENVOFEN.FeeDog.ios.leader_level";

    // Achievements
    public const string achievement_level_10_clear = "com.RENVOFEN.FeeDog.ios.ach_level10";
    /// <summary>
    /// Achievement ID strings of the kind ReportProgress takes as achievementID.
    /// </summary>
    public const string achievement_level_20_clear = "com.RENVOFEN.FeeDog.ios.ach_level20";
    public const string achievement_level_30_clear = "com.RENVOFEN.FeeDog.ios.ach_level30";
    public const string achievement_level_40_clear = "com.RENVOFEN.FeeDog.ios.ach_level40";
    public const string achievement_level_50_clear = "com.RENVOFEN.FeeDog.ios.ach_level50";
    public const string achievement_level_60_clear = "com.RENVOFEN.FeeDog.ios.ach_level60";
    public const string achievement_level_70_clear = "com.RENVOFEN.FeeDog.ios.ach_level70";
    public const string achievement_level_80_clear = "com.RENVOFEN.FeeDog.ios.ach_level80";
    public const string achievement_level_90_clear = "com.RENVOFEN.FeeDog.ios.ach_level90";
    public const string achievement_level_95_clear = "com.RENVOFEN.FeeDog.ios.ach_level95";
    public const string achievement_level_100_clear = "com.RENVOFEN.FeeDog.ios.ach_level100";

    public const string achievement_combo_10 = "com.RENVOFEN.FeeDog.ios.ach_combo10";
    public const string achievement_combo_50 = "com.RENVOFEN.FeeDog.ios.ach_combo50";
    public const string achievement_combo_100 = "com.RENVOFEN.FeeDog.ios.ach_combo100";
    public const string achievement_combo_150 = "com.RENVOFEN.FeeDog.ios.ach_combo150";
    public const string achievement_combo_200 = "com.RENVOFEN.FeeDog.ios.ach_combo200";
    public const string achievement_combo_250 = "com.RENVOFEN.FeeDog.ios.ach_combo250";
    public const string achievement_combo_300 = "com.RENVOFEN.FeeDog.ios.ach_combo300";
    public const string achievement_combo_350 = "com.RENVOFEN.FeeDog.ios.ach_combo350";
    public const string achievement_combo_400 = "com.RENVOFEN.FeeDog.ios.ach_combo400";
    public const string achievement_combo_450 = "com.RENVOFEN.FeeDog.ios.ach_combo450";

    public const string achievement_bomb = "com.RENVOFEN.FeeDog.ios.ach_bomb";

    public const string achievement_impact = "com.RENVOFEN.FeeDog.ios.ach_impact";

    public const string achievement_delicious_choco = "com.RENVOFEN.FeeDog.ios.ach_choco";

    public const string achievement_poison = "com.RENVOFEN.FeeDog.ios.ach_poison";

    public const string achievement_fishs_bone = "com.RENVOFEN.FeeDog.ios.ach_fish";

    public const string achievement_no_more_bad_food = "com.RENVOFEN.FeeDog.ios.ach_badfood";

    /// <summary>
    /// Snapshot name shared by SaveToCloud and LoadFromCloud. Both open it with createIfMissing set
    /// to true, so changing it makes loads find a new, empty snapshot instead of the old save.
    /// </summary>
    public const string savefilename = "qssumfeedog.qsm";
    public static bool bInitialized = false;

    /// <summary>
    /// Registers the component that Unity creates, so Instance returns it instead of building a
    /// second GameObject.
    /// </summary>
    void Awake() {
        _instance = this;
    }

    /// <summary>
    /// Lazily creates a persistent "GPManager" GameObject on first use. The static share and
    /// permission callbacks need this to run coroutines through Instance.StartCoroutine.
    /// </summary>
    public static GPManager Instance {
        get {
            if (_instance == null) {
                GameObject co = new GameObject("GPManager");
                DontDestroyOnLoad(co);
                _instance = co.AddComponent(typeof(GPManager)) as GPManager;
            }
            return _instance;
        }
    }

    /// <summary>
    /// Keeps this component across scene loads when the instance was placed in a scene rather than
    /// created by Instance.
    /// </summary>
    public void Init() {
        DontDestroyOnLoad(this);
    }

    static GPManager _instance = null;
    static Action<bool> LoginCallback = null;
    /// <summary>
    /// Runs the availability check, then starts silent or interactive sign-in only when no account
    /// is signed in. The callback gets isSignedIn() as checked right after that call returns, while
    /// the sign-in delegates report separately.
    /// </summary>
    public static void Login(System.Action<bool> callback, bool bSilentLogin) {
        CheckAvailability();
        if (isSignedIn() == false) {
            if(bSilentLogin)
                SignInSilent();
            else
                SignIn();
        }

        // A null callback is allowed; SaveToCloud and LoadFromCloud pass null here.
        if(callback != null)
            callback(isSignedIn());
    }

    /// <summary>
    /// Returns true only when Play Services reports SUCCESS and a last signed-in account exists.
    /// The CheckAvailability call in front may start a resolution flow as a side effect.
    /// </summary>
    public static bool isSignedIn() {
        CheckAvailability();
        int status = AN_GoogleApiAvailability.IsGooglePlayServicesAvailable();
        if(status != AN_ConnectionResult.SUCCESS) {
            return false;
        }
        
        // A null last account means the user has never signed in, or has signed out.
        return (AN_GoogleSignIn.GetLastSignedInAccount() != null);
    }
    
    /// <summary>
    /// When Play Services is not available, starts MakeGooglePlayServicesAvailable and only logs
    /// how it ends. Callers do not wait for that result, so the status they read afterwards can
    /// still be unresolved.
    /// </summary>
    public static void CheckAvailability() {
        int status = AN_GoogleApiAvailability.IsGooglePlayServicesAvailable();
        if(status != AN_ConnectionResult.SUCCESS) {
            Debug.Log("Play Services does not available on this device. Resolving....");
            // The resolution result only reaches the log; nothing re-runs sign-in when it
            // succeeds.
            AN_GoogleApiAvailability.MakeGooglePlayServicesAvailable(delegate(SA_Result resolution) {
                if(resolution.IsSucceeded) {
                    Debug.Log("Resolved! Play Services is available on this device");
                } else {
                    Debug.Log("Failed to resolve: " + resolution.Error.Message);
                }
            });
        } else {
            Debug.Log("Play Services is available on this device");
        }

    }

    /// <summary>
    /// Builds default games sign-in options so the client it signs out matches the games sign-in
    /// used elsewhere, and logs whether the sign-out succeeded.
    /// </summary>
    public static void SignOut() {
        AN_GoogleSignInOptions gso = new AN_GoogleSignInOptions.Builder(AN_GoogleSignInOptions.DEFAULT_GAMES_SIGN_IN).Build();
        AN_GoogleSignInClient mGoogleSignInClient = AN_GoogleSignIn.GetClient(gso);
        mGoogleSignInClient.SignOut(result => Debug.Log("SignOut: " + result.IsSucceeded));
    }

    /// <summary>
    /// Tries only the silent path. A failure is not logged and falls back to no interactive dialog.
    /// </summary>
    static void SignInSilent() {
        Debug.Log("Play Services Sign In started....");
        var signInBuilder = new AN_GoogleSignInOptions.Builder(AN_GoogleSignInOptions.DEFAULT_GAMES_SIGN_IN);
        signInBuilder.RequestId();
        signInBuilder.RequestEmail();
        signInBuilder.RequestProfile();
        // Requests the Drive app-folder scope together with ID, email and profile; SignIn requests
        // the same set.
        signInBuilder.RequestScope(AN_Drive.SCOPE_APPFOLDER);
        
        AN_GoogleSignInOptions gso = signInBuilder.Build();
        AN_GoogleSignInClient client = AN_GoogleSignIn.GetClient(gso);

        Debug.Log("Let's try Silent SignIn first");

        // Only success is handled here; on failure nothing happens and the user stays signed out.
        client.SilentSignIn(delegate(AN_GoogleSignInResult result) {
            if(result.IsSucceeded) {
                // Yeye
                Debug.Log("SilentSignIn Succeeded");
            }
        });
    }
    
    /// <summary>
    /// Attempts silent sign-in first and opens the interactive sign-in flow only from that
    /// attempt's failure branch, so a user who is already authorized sees no dialog.
    /// </summary>
    static void SignIn() {
        Debug.Log("Play Services Sign In started....");

        var signInBuilder = new AN_GoogleSignInOptions.Builder(AN_GoogleSignInOptions.DEFAULT_GAMES_SIGN_IN);
        signInBuilder.RequestId();
        signInBuilder.RequestEmail();
        signInBuilder.RequestProfile();
        signInBuilder.RequestScope(AN_Drive.SCOPE_APPFOLDER);


        AN_GoogleSignInOptions gso = signInBuilder.Build();
        AN_GoogleSignInClient client = AN_GoogleSignIn.GetClient(gso);
            

            Debug.Log("Let's try Silent SignIn first");

            // The interactive SignIn is nested in this callback, so it cannot start before the
            // silent attempt has finished.
            client.SilentSignIn(delegate(AN_GoogleSignInResult result) {
                if(result.IsSucceeded) {
                    // Yeye
                    Debug.Log("SilentSignIn Succeeded");
                } else {
                    Debug.Log("SilentSignIn Failed with code: " + result.Error.Code);
                    Debug.Log("Starting the default Sign in flow");

                    // Reports only through logs; Login's callback has already run by the time this
                    // result arrives.
                    client.SignIn(delegate(AN_GoogleSignInResult signInResult) {
                        Debug.Log("Sign In StatusCode: " + signInResult.StatusCode);
                        if(signInResult.IsSucceeded) {
                            Debug.Log("SignIn Succeeded");
                            // Yey
                        } else {
                            Debug.Log("SignIn filed: " + signInResult.Error.FullMessage);
                            // Sad guy
                        }
                    });


                }

            });
    }

    /// <summary>
    /// Fetches the achievements intent and launches it through a proxy activity. The proxy is
    /// finished once the UI returns a result.
    /// </summary>
    public void ShowAchievementsUI() {
        AN_AchievementsClient client = AN_Games.GetAchievementsClient();
        client.GetAchievementsIntent(delegate(AN_IntentResult result) {
        
            if(result.IsSucceeded) {
                AN_Intent intent = result.Intent;
                // A fresh proxy per launch, so each result delegate finishes its own proxy.
                AN_ProxyActivity proxy = new AN_ProxyActivity();
                // Straing Achievements UI with your intent
                proxy.StartActivityForResult(intent, delegate(AN_ActivityResult intentResult) {
                    proxy.Finish();
                });
            } else {
                Debug.Log("Failed to Get Achievements Intent " + result.Error.FullMessage);
            }

        });
    }
    
    /// <summary>
    /// Same flow as ShowAchievementsUI, using the all-leaderboards intent.
    /// </summary>
    public void ShowLeaderboardUI() {
        AN_LeaderboardsClient client = AN_Games.GetLeaderboardsClient();
        client.GetAllLeaderboardsIntent(delegate(AN_IntentResult result) {
            
            if(result.IsSucceeded) {
                AN_Intent intent = result.Intent;
                AN_ProxyActivity proxy = new AN_ProxyActivity();
                // Straing Leaderboards UI with your intent
                proxy.StartActivityForResult(intent, delegate(AN_ActivityResult intentResult) {
                    proxy.Finish();
                });
            } else {
                Debug.Log("Failed to Get leaderboards Intent " + result.Error.FullMessage);
            }

        });
    }


    /// <summary>
    /// Reports false without touching the client when the user is not signed in. Otherwise it
    /// unlocks achievementID outright and reports true right after issuing the call.
    /// </summary>
    public void ReportProgress(string achievementID, double progress, System.Action<bool> callback) {
        if(isSignedIn() == false)
        {
            if(callback != null)
                callback(false);
            return;
        }

        // The progress argument is not passed on; Unlock receives only the ID.
        AN_AchievementsClient client = AN_Games.GetAchievementsClient();
        client.Unlock(achievementID); 
        if(callback != null)
            callback(true);
    }


    /// <summary>
    /// Same sign-in gate as ReportProgress. The callback(true) means the submit call was issued.
    /// </summary>
    public void ReportScore(long score, string board, System.Action<bool> callback) {
        if(isSignedIn() == false)
        {
            if(callback != null)
                callback(false);
            return;
        }

        AN_LeaderboardsClient client = AN_Games.GetLeaderboardsClient();
        // Submits with an empty score tag.
        client.SubmitScore(board, score, string.Empty);
        if(callback != null)
            callback(true);
    }

    /// <summary>
    /// Shared by save and load and replaced on each call, so only the most recent caller is
    /// notified. The first bool is true for save and false for load; the second bool is success.
    /// </summary>
    public static Action<bool, bool> CloudComplete;
    /// <summary>
    /// Opens the snapshot, writes the bytes from SecurityPlayerPrefs.ExtractBinary, then takes a
    /// 512 screenshot and commits with new metadata from inside the screenshot callback. The steps
    /// are nested so that the commit never runs before the cover image exists.
    /// </summary>
    public void SaveToCloud(Action<bool, bool> NewCallBack) {
        CloudComplete = NewCallBack as Action<bool, bool>;

        // Not signed in: starts interactive sign-in and immediately reports a failed save, (true,
        // false). The caller must retry after signing in.
        if (isSignedIn() == false) {
            Login(null, false);
            if (CloudComplete != null)
                CloudComplete(true, false);
            return;
        }

        // With createIfMissing set, the first save creates the snapshot instead of failing to open
        // it.
        bool createIfMissing = true;
        // LAST_KNOWN_GOOD is passed as the resolution policy for any snapshot conflict at open
        // time.
        AN_SnapshotsClient.ResolutionPolicy resolutionPolicy = AN_SnapshotsClient.ResolutionPolicy.LAST_KNOWN_GOOD;
        {
            AN_SnapshotsClient client = AN_Games.GetSnapshotsClient();
            // The client is captured by the nested delegates, so CommitAndClose runs on the same
            // client that opened the snapshot.
            client.Open(savefilename, createIfMissing, resolutionPolicy, delegate (AN_LinkedObjectResult<AN_Snapshot> result) {
                if (result.IsSucceeded == true) {
                    Debug.Log("We have snapshot, reading data...");
                    AN_Snapshot snapshot = result.Data;
                    Debug.Log("Writing data...");

                    // The stored progress value works as a save counter that each commit raises by
                    // one.
                    long OldProgress = (long)snapshot.GetMetadata().ProgressValue;

                    // 오늘 날짜
                    long TodayLong = DateTime.Now.Year;
                    // Packs the current day as Year + Day*10000 + Month*1000000. For example,
                    // month 3 and day 7 give 3000000 + 70000 + the year. The result is stored as
                    // the played-time field, not as real milliseconds.
                    TodayLong += DateTime.Now.Day * 10000;
                    TodayLong += DateTime.Now.Month * 1000000;

                    // 0인 경우 오류처리
                    if (OldProgress <= 0)
                        OldProgress = 1;
                    // A first save has OldProgress 0, which is clamped to 1 here, so the metadata
                    // written is 2.
                    if (TodayLong <= 0)
                        TodayLong = 1;
                    // A human-readable timestamp for the snapshot description, captured before the
                    // screenshot delay.
                    string Description = "Modified data at: " + DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

                    // The snapshot bytes are written before the screenshot is taken, and they only
                    // persist once CommitAndClose runs.
                    byte[] data = SecurityPlayerPrefs.ExtractBinary();
                    snapshot.WriteBytes(data);

                    // 512 is passed to TakeScreenshot as the size argument for the cover image.
                    SA_ScreenUtil.TakeScreenshot(512, delegate (Texture2D screenshot) {
                        AN_SnapshotMetadataChange.Builder builder = new AN_SnapshotMetadataChange.Builder();
                        builder.SetDescription(Description);
                        // Stores the packed day value from above in the played-time slot.
                        builder.SetPlayedTimeMillis(TodayLong);
                        builder.SetProgressValue(OldProgress + 1);
                        builder.SetCoverImage(screenshot);
                        Debug.Log("스냅샷 설명 : " + Description);
                        Debug.Log("스냅샷 시간 : " + TodayLong);
                        Debug.Log("스냅샷 진행도 : " + (OldProgress + 1));

                        AN_SnapshotMetadataChange metadataChange = builder.Build();

                        // Commit success is the only path that reports (true, true). A failed
                        // commit and a failed open both report (true, false).
                        client.CommitAndClose(snapshot, metadataChange, delegate (AN_SnapshotMetadataResult commitResult) {
                            if (commitResult.IsSucceeded) {
                                Debug.Log("구글플레이 저장 완료");
                                if (CloudComplete != null)
                                    CloudComplete(true, true);
                            }
                            else {
                                Debug.Log("구글플레이 저장 실패");
                                Debug.Log("CommitAndClose Snapshots Failed: " + commitResult.Error.FullMessage);
                                if (CloudComplete != null)
                                    CloudComplete(true, false);
                            }
                        });
                    });
                }
                else {
                    Debug.Log("Save - Open Snapshots Failed: " + result.Error.FullMessage);
                    if (CloudComplete != null)
                        CloudComplete(true, false);
                }
            });
        }
    }

    /// <summary>
    /// Opens the same snapshot and hands its bytes to SecurityPlayerPrefs.ImportBinary. Not being
    /// signed in, an open failure, or an import failure all report (false, false).
    /// </summary>
    public void LoadFromCloud(Action<bool, bool> NewCallBack) {
        CloudComplete = NewCallBack as Action<bool, bool>;

        // Like SaveToCloud, this starts sign-in but does not wait for it; the load is reported as
        // failed straight away.
        if (isSignedIn() == false) {
            Login(null, false);
            if(CloudComplete != null)
                CloudComplete(false, false);
            return;
        }

        bool createIfMissing = true;
        AN_SnapshotsClient.ResolutionPolicy resolutionPolicy = AN_SnapshotsClient.ResolutionPolicy.LAST_KNOWN_GOOD;
        {
            AN_SnapshotsClient client = AN_Games.GetSnapshotsClient();
            // createIfMissing is also true here, so loading with no earlier save opens a new,
            // empty snapshot and passes its data to ImportBinary.
            client.Open(savefilename, createIfMissing, resolutionPolicy, delegate (AN_LinkedObjectResult<AN_Snapshot> result) {
                if (result.IsSucceeded == true) {
                    Debug.Log("We have snapshot, reading data...");
                    AN_Snapshot snapshot = result.Data;
                    // Reads the whole snapshot payload before any metadata is logged.
                    byte[] data = snapshot.ReadFully();
                    Debug.Log("Reading data...");
                    Debug.Log("스냅샷 설명 : " + result.Data.GetMetadata().Description);
                    Debug.Log("스냅샷 시간 : " + result.Data.GetMetadata().PlayedTime);
                    Debug.Log("스냅샷 진행도 : " + result.Data.GetMetadata().ProgressValue);

                    // ImportBinary's bool decides between restarting and reporting failure.
                    if (SecurityPlayerPrefs.ImportBinary(data)) {
                        Debug.Log("구글플레이 로딩 성공");
                        // On success, CloudComplete is not called; instead the "Logo" scene is
                        // loaded so the game restarts on the imported data.
                        LoadingScene.LoadScene("Logo");
                    } else {
                        // Reached when ImportBinary rejects the payload, for example an empty
                        // snapshot that was created on open.
                        if (CloudComplete != null)
                            CloudComplete(false, false);
                        Debug.Log("구글플레이 로딩 중 쓰기 실패");
                    }
                    
                } else {
                    Debug.Log("Load -Open Snapshots Failed: " + result.Error.FullMessage);
                    if (CloudComplete != null)
                        CloudComplete(false, false);
                }
            });
        }
    }
    
    /// <summary>
    /// 다이아 지급 처리
    /// </summary>
    public static int GiveFreeGem(int Amount) {
        // Zero or negative amounts change nothing and return 0.
        if (Amount > 0) {
            // Adds Amount but never past GameData.PROFIT_MAX, then returns the amount actually
            // added. For example, with a cap of 100, SumGem 95 and Amount 10: 95 < 90 is false, so
            // 100 is stored and 5 is returned.
            int SumGem = SecurityPlayerPrefs.GetInt("FreeGem", 0);     // 원래 가지고 있던 다이아
            // 다이아 수량이 업데이트를 해서 최대치를 넘어가면 안된다
            if (SumGem < GameData.PROFIT_MAX - Amount)
                SecurityPlayerPrefs.SetInt("FreeGem", SumGem + Amount);
            else
                SecurityPlayerPrefs.SetInt("FreeGem", GameData.PROFIT_MAX);
            // Saved before the re-read, so the returned difference reflects the stored value.
            SecurityPlayerPrefs.Save();
            return SecurityPlayerPrefs.GetInt("FreeGem", 0) - SumGem;
        }
        return 0;
    }

    /// <summary>
    /// Once-per-day grant keyed by DataName. It returns the gems actually added, or -1 when today's
    /// grant under that key was already taken or the time check refused.
    /// </summary>
    public static int GiveFreeGem(string DataName, int Amount) {
        // The key holds the packed time of the last grant; 0 (never granted) passes the day
        // comparison whenever the local packed time is positive.
        if (CheckFreeDate(SecurityPlayerPrefs.GetInt(DataName, 0))) {
            Amount = GiveFreeGem(Amount);
            // Stamps the grant with the current local packed time. That value is the DataValue the
            // next CheckFreeDate compares against.
            SecurityPlayerPrefs.SetInt(DataName, LocalTime());
            SecurityPlayerPrefs.Save();
            return Amount;
        }
        // -1 is distinct from 0, which means the grant ran but the gem cap left nothing to add.
        return -1;
    }

    /// <summary>
    /// Overload that reads the stored packed time by key; an empty key returns false without
    /// reading prefs.
    /// </summary>
    public static bool CheckFreeDate(string DataName) {
        if (DataName.Length <= 0) return false;

        // A missing key reads as 0, so a key that has never been used counts as claimable.
        return CheckFreeDate(SecurityPlayerPrefs.GetInt(DataName, 0));
    }

    /// <summary>
    /// NTP 사용이 불가능하다면 보수적인 받기
    /// </summary>
    public static bool CheckFreeDate(int DateValue) {
        // 비교 일자들을 가져온다
        int LocalIntTime = LocalTime();
        // The last network time is kept in the same packed hour format as the local time, so both
        // decode through ToDateInt.
        int LastNTPValue = SecurityPlayerPrefs.GetInt("FreeGem_LastNTP", 0);
        DateTime LocalTimeNow = ToDateInt(LocalIntTime);
        DateTime SavedTimeNow = ToDateInt(LastNTPValue);

        // NTP 시각이 로컬시각보다 이상하다면 NTP시각을 갱신
        // FreeGem_LastNTP 비교 시각이 로컬시간과 차이가 크다면 NTP시간으로 갱신
        if ((LocalTimeNow - SavedTimeNow).Days > 1) {
            // Runs only when the local clock is more than one whole day ahead of the last network
            // stamp. A local clock behind that stamp never triggers a network query.
            Debug.Log("NTP 갱신시도");
            SavedTimeNow = NtpTime();       // SavedTimeNow의 값 역시 변경됨
            if (SavedTimeNow.Year == 1900 && SavedTimeNow.Month == 9 && SavedTimeNow.Day == 19) { // 인터넷 에러가 발생한 경우
                Debug.Log("NTP 받지못함");
            }
            // NTP 시간과 로컬 시간의 차이가 4일 이상이라면 보수적으로 처리
            if ((LocalTimeNow - SavedTimeNow).Days > 4 && LocalIntTime > 16113000) {
                // Refusal path: local time is over four days past the network result, and
                // LocalIntTime is above the fixed threshold. A failed query returns the 1900
                // sentinel, so it lands here whenever that threshold is met.
                Debug.Log("인터넷 연결 필요 : " + LocalTimeNow + " - " + SavedTimeNow);
                return false;
            }
        }
        Debug.Log("저장된 ntp    : " + SecurityPlayerPrefs.GetInt("FreeGem_LastNTP", 0));
        Debug.Log("로컬 시간 : " + LocalIntTime);
        Debug.Log("비교 시간 : " + DateValue);
        Debug.Log("결과      : " + ((LocalIntTime / 100) > (DateValue / 100)));
        // 현재 날짜인지 체크
        return ((LocalIntTime / 100) > (DateValue / 100));
    }

    /// <summary>
    /// 일자를 Int형태로 변환
    /// </summary>
    public static int ToIntDate(DateTime Value) {
        // Packs a DateTime as two-digit year, month, day and hour in decimal fields:
        // (Year%100)*1000000 + Month*10000 + Day*100 + Hour. Month 3, day 7, hour 14 contribute
        // 30000 + 700 + 14 = 30714. Minutes and seconds are dropped.
        int Result = 0;
        Result += (Value.Year % 100) * 1000000;
        Result += Value.Month * 10000;
        Result += Value.Day * 100;
        Result += Value.Hour;
        return Result;
    }

    /// <summary>
    /// INT형에서 datetime으로 변환
    /// </summary>
    public static DateTime ToDateInt(int Value) {
        // Inverse of ToIntDate that never throws on odd input, because each field is clamped into
        // a valid range.
        int NewYear;
        int NewMonth;
        int NewDay;
        int NewHour;

        // The decoded year is offset by 2000. A stored 0 therefore decodes to year 2000, month
        // clamped to 1, day clamped to 1 and hour 0.
        NewYear = Mathf.Clamp(Value % 100000000 / 1000000 + 2000, 1, 9999);
        NewMonth = Mathf.Clamp(Value % 1000000 / 10000, 1, 12);
        // The day is clamped against the decoded month's real length, so the DateTime constructor
        // below cannot see an invalid day.
        NewDay = Mathf.Clamp(Value % 10000 / 100, 1, DateTime.DaysInMonth(NewYear, NewMonth));
        NewHour = Mathf.Clamp(Value % 100, 0, 23);

        DateTime TimeNowData = new DateTime(NewYear, NewMonth, NewDay, NewHour, 0, 0);
        return TimeNowData;
    }

    // The time server that NtpTime asks.
    public static string NtpHost = "pool.ntp.org";

    /// <summary>
    /// NTP에 시각 요청
    /// 1900년 9월 19일을 반환하고 있다면 인터넷 연결 실패
    /// </summary>
    /// <returns>NTP의 시간정보</returns>
    public static DateTime NtpTime() {
        // Any failure here (DNS, socket or timeout) is caught, and the 1900-09-19 sentinel is
        // returned instead of an exception.
        try {
            // A 48-byte buffer matches the NTP packet size; the same buffer is reused for the
            // reply.
            byte[] ntpData = new byte[48];
            ntpData[0] = 0x1B; //LeapIndicator = 0 (no warning), VersionNum = 3 (IPv4 only), Mode = 3 (Client Mode)

            // Only the first resolved address is contacted.
            IPAddress[] addresses = Dns.GetHostEntry(NtpHost).AddressList;

            // The socket is released when the try block is left, on a failure too.
            using Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

            // Blocking send and receive: the calling thread waits for the reply or for the
            // timeout.
            socket.Blocking = true;
            // UDP port 123 is the standard NTP port. Connect fixes the peer, so plain Send and
            // Receive can be used.
            socket.Connect(new IPEndPoint(addresses[0], 123));
            // A 10000 ms receive timeout turns a lost reply into an exception that the catch block
            // handles.
            socket.ReceiveTimeout = 10000;

            // The reply overwrites the request buffer in place.
            socket.Send(ntpData);
            socket.Receive(ntpData);
            socket.Close();

            // Bytes 40 to 43 are the big-endian whole seconds of the server's transmit timestamp,
            // counted from the start of 1900.
            ulong intPart = (ulong)ntpData[40] << 24 | (ulong)ntpData[41] << 16 | (ulong)ntpData[42] << 8 | (ulong)ntpData[43];
            ulong fractPart = (ulong)ntpData[44] << 24 | (ulong)ntpData[45] << 16 | (ulong)ntpData[46] << 8 | (ulong)ntpData[47];
            // The 32-bit fraction is scaled to milliseconds by *1000 / 2^32. For example, a
            // fraction of 0x80000000 adds 500 ms.
            ulong milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);

            intPart = (ulong)ntpData[40] << 24 | (ulong)ntpData[41] << 16 | (ulong)ntpData[42] << 8 | (ulong)ntpData[43];
            fractPart = (ulong)ntpData[44] << 24 | (ulong)ntpData[45] << 16 | (ulong)ntpData[46] << 8 | (ulong)ntpData[47];

            milliseconds = (intPart * 1000) + (fractPart * 1000) / 0x100000000L;
            // Adds the elapsed milliseconds to the start of 1900 to get the calendar time.
            DateTime networkDateTime = (new DateTime(1900, 1, 1)).AddMilliseconds((long)milliseconds);
            Debug.Log("Getting NTP time Successful.");

            // Each successful query refreshes FreeGem_LastNTP, which is the value CheckFreeDate
            // uses to decide whether to query again.
            SecurityPlayerPrefs.SetInt("FreeGem_LastNTP", ToIntDate(networkDateTime));
            SecurityPlayerPrefs.Save();

            return networkDateTime;
        } catch (Exception e) {
            Debug.Log("Could not get NTP time");
            Debug.Log(e);
        }
        // Failure sentinel; CheckFreeDate checks for this exact year, month and day.
        return new DateTime(1900, 9, 19);
    }

    /// <summary>
    /// 로컬 시각을 Int로 변환하여 반환
    /// </summary>
    /// <returns>Int형 시간</returns>
    public static int LocalTime() {
        // Current device time in ToIntDate's packed hour format; it depends entirely on the device
        // clock.
        return ToIntDate(DateTime.Now);
    }

    /// <summary>
    /// Selects the share target in PostScreenshot: 0 opens the system dialog, while 1 and 2 use the
    /// two dedicated share calls. Any other value shares nothing.
    /// </summary>
    public static int ShareMedia = 0;
    public static string PermissionRequestText;
    public static string PermissionDeniedTitleText;
    public static string PermissionDeniedDescText;
    public static Action PermissionCompleteFunc;
    public static Action ShareCompleteFunc;
    public static string ShareMessageText;
    public static string ShareErrorText;
    public static Action<AN_PermissionsRequestResult> SaveLoadResultFunc;

    /// <summary>
    /// Stores every argument in the static fields first, because the permission result arrives
    /// later through SharePermissionFunc, which takes no other parameters. Non-Android platforms
    /// skip the permission step.
    /// </summary>
    public static void Share(int NewShareMedia, string NewPermissionRequestText, string NewPermissionDeniedTitleText, string NewPermissionDeniedDescText, Action NewPermissionCompleteFunc, Action NewShareCompleteFunc, string NewShareMessageText, string NewShareErrorText) {
        ShareMedia = NewShareMedia;
        PermissionRequestText           = NewPermissionRequestText;
        PermissionDeniedTitleText       = NewPermissionDeniedTitleText;
        PermissionDeniedDescText        = NewPermissionDeniedDescText;
        PermissionCompleteFunc          = NewPermissionCompleteFunc;
        ShareCompleteFunc               = NewShareCompleteFunc;
        ShareMessageText                = NewShareMessageText;
        ShareErrorText                  = NewShareErrorText;

        if (Application.platform == RuntimePlatform.Android)
            RequestReadWritePermission(SharePermissionFunc, PermissionRequestText);
        else
            SharePermissionFunc(null);
    }

    /// <summary>
    /// Re-checks the permissions itself and ignores res, so it behaves the same when called with
    /// null. Without the grants, it shows the denied title and description together as a two-second
    /// message.
    /// </summary>
    public static void SharePermissionFunc(AN_PermissionsRequestResult res) {
        if (Application.platform == RuntimePlatform.Android) {
            if (CheckReadWritePermission() == true) {
                if (PermissionCompleteFunc != null)
                    PermissionCompleteFunc();

                // Runs the capture as a coroutine on the persistent instance, because it has to
                // wait for the end of the frame.
                Instance.StartCoroutine(PostScreenshot(ShareMessageText, ShareMedia, ShareCompleteFunc));

            }
            else {
                ShowAndroidMessage(PermissionDeniedTitleText + " " + PermissionDeniedDescText);
            }
        }
        else {
            if (PermissionCompleteFunc != null)
                PermissionCompleteFunc();
            Instance.StartCoroutine(PostScreenshot(ShareMessageText, ShareMedia, ShareCompleteFunc));
        }
    }

    /// <summary>
    /// Waits for the end of the frame, reads the full screen into an RGB24 texture, and sends it
    /// with the text and app link to the share client chosen by PostType.
    /// </summary>
    public static IEnumerator PostScreenshot(string message, int PostType = 0, Action ResultFunc = null) {
        // We should only read the screen after all rendering is complete
        yield return new WaitForEndOfFrame();

        // Create a texture the size of the screen, RGB24 format
        int width = Screen.width;
        // The texture matches the current screen size, so ReadPixels copies the whole screen.
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Apply uploads the pixels so the share builder gets the captured image.
        tex.Apply();

        // Failures in every branch show ShareErrorText as a two-second message; the two dedicated
        // targets add their own suffix.
        UM_iNativeSharingClient client = UM_SocialService.SharingClient;
        UM_ShareDialogBuilder builder = new UM_ShareDialogBuilder();
        builder.SetText(message);
        // The link comes from MainScene.GetAppLink, indexed by the stored "djsdj" value, which is
        // -1 when it has never been set.
        builder.SetUrl(MainScene.GetAppLink((int)SecurityPlayerPrefs.GetInt("djsdj", -1)));
        builder.AddImage(tex);

        // An unmatched PostType skips every branch, but the texture is still destroyed and
        // ResultFunc still runs.
        if(PostType == 0)
        {
            client.SystemSharingDialog(builder, delegate (SA_Result result) {
                if (result.IsSucceeded) {
                    Debug.Log("Sharing started ");
                }
                else {
                    Debug.Log("Failed to share: " + result.Error.FullMessage);
                    ShowAndroidMessage(ShareErrorText);
                }
            });
        }
        else if(PostType == 1)
        {
            client.ShareToFacebook(builder, delegate (SA_Result result) {
                if (result.IsSucceeded) {
                    Debug.Log("Sharing started ");
                }
                else {
                    Debug.Log("Failed to share: " + result.Error.FullMessage);
                    ShowAndroidMessage(ShareErrorText + " [FaceBook]");
                }
            });
        }
        else if (PostType == 2)
        {
            client.ShareToTwitter(builder, delegate (SA_Result result) {
                if (result.IsSucceeded) {
                    Debug.Log("Sharing started ");
                }
                else {
                    Debug.Log("Failed to share: " + result.Error.FullMessage);
                    ShowAndroidMessage(ShareErrorText + " [Twitter]");
                }
            });
        }

        // Destroyed in the same frame as the share call is issued.
        Destroy(tex);

        // Called once the share request has been issued, whatever its outcome.
        if (ResultFunc != null)
            ResultFunc();
    }

    public static float LastBackBtnClickTime = 0;

    /// <summary>
    /// Starts as an empty delegate so HandleShouldShowRequestPermissionNo can invoke it before any
    /// request has stored a real callback.
    /// </summary>
    public static event Action<AN_PermissionsRequestResult> ActionPermissionsRequestCompleted = delegate (AN_PermissionsRequestResult a) {
    };

    /// <summary>
    /// Convenience overload for callers that need only the combined result.
    /// </summary>
    public static bool CheckReadWritePermission() {
        AN_PackageManager.PermissionState WritePermission = AN_PackageManager.PermissionState.DENIED;
        AN_PackageManager.PermissionState ReadPermission = AN_PackageManager.PermissionState.DENIED;

        return CheckReadWritePermission(ref WritePermission, ref ReadPermission);
    }

    /// <summary>
    /// Returns true only when both storage permissions are GRANTED, and writes the individual
    /// states back through the ref parameters.
    /// </summary>
    public static bool CheckReadWritePermission(ref AN_PackageManager.PermissionState WritePermission, ref AN_PackageManager.PermissionState ReadPermission) {

        // API level 23 is where Android introduced runtime permissions; older versions grant
        // manifest permissions at install, so both are treated as GRANTED.
        if (AN_Build.VERSION.SDK_INT >= 23) {
            WritePermission = AN_ActivityCompat.CheckSelfPermission(AMM_ManifestPermission.WRITE_EXTERNAL_STORAGE);
            ReadPermission = AN_ActivityCompat.CheckSelfPermission(AMM_ManifestPermission.READ_EXTERNAL_STORAGE);

            Debug.Log("WRITE_EXTERNAL_STORAGE " + WritePermission + "   READ_EXTERNAL_STORAGE " + ReadPermission);
        }
        else {
            // These assignments keep the final check uniform across API levels.
            WritePermission = AN_PackageManager.PermissionState.GRANTED;
            ReadPermission = AN_PackageManager.PermissionState.GRANTED;
        }

        // WRITE_EXTERNAL_STORAGE AND READ_EXTERNAL_STORAGE
        if (WritePermission == AN_PackageManager.PermissionState.GRANTED &&
            ReadPermission == AN_PackageManager.PermissionState.GRANTED) {
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Calls ResultFunc(null) at once when both permissions are already granted. Otherwise it shows
    /// a Yes/No rationale dialog when Android asks for one, or goes straight to the system request.
    /// </summary>
    public static void RequestReadWritePermission(Action<AN_PermissionsRequestResult> ResultFunc, string DescText) {
        AN_PackageManager.PermissionState WritePermission = AN_PackageManager.PermissionState.DENIED;
        AN_PackageManager.PermissionState ReadPermission = AN_PackageManager.PermissionState.DENIED;

        // 권한을 가지고 있는지 확인
        CheckReadWritePermission(ref WritePermission, ref ReadPermission);

        // 권한을 가지고 있다면 바로 결과 함수를 호출
        if (WritePermission == AN_PackageManager.PermissionState.GRANTED &&
            ReadPermission == AN_PackageManager.PermissionState.GRANTED) {
            // A null result here means nothing was asked; callers such as SharePermissionFunc have
            // to re-check the permissions themselves.
            ResultFunc(null);
        }
        else {
            // Stored so the parameterless Yes/No dialog handlers can reach this caller's callback.
            // A later request replaces it.
            ActionPermissionsRequestCompleted = ResultFunc;

            // Only the missing permission is named in the rationale text. The request that follows
            // still asks for both.
            if (WritePermission == AN_PackageManager.PermissionState.GRANTED &&
               ReadPermission == AN_PackageManager.PermissionState.DENIED) {
                if (AN_ActivityCompat.ShouldShowRequestPermissionRationale(AMM_ManifestPermission.READ_EXTERNAL_STORAGE)) {
                    ShowAndroidYesNoBox("Request", DescText + " [READ_EXTERNAL_STORAGE]", "Yes", "No", HandleShouldShowRequestPermissionYes, HandleShouldShowRequestPermissionNo);
                    return;
                }
            }
            else if (WritePermission == AN_PackageManager.PermissionState.DENIED &&
                ReadPermission == AN_PackageManager.PermissionState.GRANTED) {
                if (AN_ActivityCompat.ShouldShowRequestPermissionRationale(AMM_ManifestPermission.WRITE_EXTERNAL_STORAGE)) {
                    ShowAndroidYesNoBox("Request", DescText + " [WRITE_EXTERNAL_STORAGE]", "Yes", "No", HandleShouldShowRequestPermissionYes, HandleShouldShowRequestPermissionNo);
                    return;
                }
            }
            else {
                if (AN_ActivityCompat.ShouldShowRequestPermissionRationale(AMM_ManifestPermission.READ_EXTERNAL_STORAGE) ||
                    AN_ActivityCompat.ShouldShowRequestPermissionRationale(AMM_ManifestPermission.WRITE_EXTERNAL_STORAGE)) {
                    ShowAndroidYesNoBox("Request", DescText + " [READ_EXTERNAL_STORAGE, WRITE_EXTERNAL_STORAGE]", "Yes", "No", HandleShouldShowRequestPermissionYes, HandleShouldShowRequestPermissionNo);
                    return;
                }
            }

            // Reached when no rationale is needed, including the case where one permission is
            // denied and Android reports no rationale for it.
            ExecuteRequestReadWritePermission(ResultFunc);
        }
    }

    /// <summary>
    /// Always requests both storage permissions. The states read just before do not change which
    /// ones are requested.
    /// </summary>
    public static void ExecuteRequestReadWritePermission(Action<AN_PermissionsRequestResult> ResultFunc) {
        List<AMM_ManifestPermission> permissions = new List<AMM_ManifestPermission>();

        AN_PackageManager.PermissionState WritePermission = AN_PackageManager.PermissionState.DENIED;
        AN_PackageManager.PermissionState ReadPermission = AN_PackageManager.PermissionState.DENIED;

        CheckReadWritePermission(ref WritePermission, ref ReadPermission);

        permissions.Add(AMM_ManifestPermission.READ_EXTERNAL_STORAGE);

        permissions.Add(AMM_ManifestPermission.WRITE_EXTERNAL_STORAGE);

        // ResultFunc receives the system's permission result; SharePermissionFunc then re-checks
        // the state instead of reading it.
        AN_ActivityCompat.RequestPermissions(permissions.ToArray(), ResultFunc);
    }

    /// <summary>
    /// Yes in the rationale dialog continues to the system request, using the callback that
    /// RequestReadWritePermission stored.
    /// </summary>
    public static void HandleShouldShowRequestPermissionYes() {
        ExecuteRequestReadWritePermission(ActionPermissionsRequestCompleted);
    }

    /// <summary>
    /// No ends the flow without a system request and passes null, the same as the already-granted
    /// path.
    /// </summary>
    public static void HandleShouldShowRequestPermissionNo() {
        ActionPermissionsRequestCompleted(null);
    }

    /// <summary>
    /// Shows the text on the plugin's locking preloader, which blocks input while visible, then
    /// unlocks after two seconds.
    /// </summary>
    public static void ShowAndroidMessage(string MessageText) {
        // 2초 표시
        AN_Preloader.LockScreen(MessageText);
        // The unlock is scheduled, not awaited, so this returns immediately.
        SA.Foundation.Async.SA_Coroutine.WaitForSeconds(2f, () => { AN_Preloader.UnlockScreen(); });
    }

    /// <summary>
    /// Native two-button dialog. Each callback runs only when its button is pressed.
    /// </summary>
    public static void ShowAndroidYesNoBox(string TitleText, string MessageText, string YesButtonText, string NoButtonText, Action YesCallback, Action NoCallback) {
        AN_AlertDialog dlg = new AN_AlertDialog();
        dlg.Title = TitleText;
        dlg.Message = MessageText;
        dlg.SetPositiveButton(YesButtonText, YesCallback);
        dlg.SetNegativeButton(NoButtonText, NoCallback);

        dlg.Show();
    }
}
