/*
 * Drives the game's server-backed features (fetched fan comments, the version check, news, timed
 * events, coupons and cheat words, sign-in, cloud saves, leaderboard, store purchases and
 * analytics) by pressing UI paths through the GameTest helpers. Most tests run a returning player
 * against the shared server GameTest starts; others clear GAME_SERVER, point it at a changed copy
 * built by serverWith, or set GAME_PLAYER before starting. Results are read from PlayerPrefs,
 * on-screen text, object state and the EngineHost log, which is sliced by taking its count just
 * before an action and passing it to LogSince.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class OnlineTests : GameTest {
	/// <summary>
	/// Text of the one-button popup, where coupon answers, connection failures and event notices
	/// appear, so several tests read their outcome here.
	/// </summary>
	const string popup = "Canvas/PopupUI/UIPopupYes/txt_content";

	/// <summary>
	/// Copies every file of the bundled GameServer folder beside the test binaries into a new temp
	/// folder, keeping relative paths, writes one file over its copy, and starts a server on that
	/// folder. For example, ("NgamenNonstop/latestVersion.txt", "2.0.0") gives a server that serves
	/// everything as usual except that version.
	/// </summary>
	static string serverWith(string file, string content) {
		string folder = Directory.CreateTempSubdirectory("game-server-").FullName;
		// AllDirectories is needed because the served files sit in subfolders, and each target
		// directory is created first because File.Copy throws when it is absent.
		foreach (string f in Directory.GetFiles(System.IO.Path.Combine(AppContext.BaseDirectory, "GameServer"), "*", SearchOption.AllDirectories)) {
			string to = System.IO.Path.Combine(folder, System.IO.Path.GetRelativePath(System.IO.Path.Combine(AppContext.BaseDirectory, "GameServer"), f));
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		File.WriteAllText(System.IO.Path.Combine(folder, file), content);
		return GameServer.Start(folder);
	}

	[Fact]
	public void TheLoadingSceneStoresTheServersFanCommentsForTheBalloons() {
		// NgamNonCheckOnline 1 records that the loading scene reached the server, and MainScript's
		// comment array starts with the same fetched line that was stored under NgamNonArrKomEN.
		StartReturningPlayer();
		Assert.Equal(1, PlayerPrefs.GetInt("NgamNonCheckOnline"));
		Assert.StartsWith("Awesome, from the server!", PlayerPrefs.GetString("NgamNonArrKomEN"));
		Assert.Equal("Awesome, from the server!", Find<MainScript>().arrayKomentarPenonton[0]);
	}

	[Fact]
	public void WithoutTheServerTheBundledCommentsAndTheFailurePathsAreUsed() {
		// Each test gets its own GameTest instance, whose constructor sets GAME_SERVER, so
		// clearing it here before Start makes every online request of this run fail.
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		StartReturningPlayer();
		// 0 records the failed check, and the comments fall back to the bundled first line.
		Assert.Equal(0, PlayerPrefs.GetInt("NgamNonCheckOnline"));
		Assert.Equal("What a lovely voice!", Find<MainScript>().arrayKomentarPenonton[0]);
		Press("Canvas/MainUI/btn_options");
		Press("Canvas/PopupUI/UIPopupOption/btn_info");
		Assert.Equal("gagal memuat data", Text("Canvas/PopupUI/UIPopupYesBig/BGContent/txt_content"));
		coupon("NGAMENHEBAT");
		Assert.Equal("Couldn't connect, check your internet connection", Text(popup));
		// None of the nine pack rows offers a buy button offline, while the third perk's button
		// stays shown.
		Assert.All(Enumerable.Range(1, 9), i => Assert.False(Shown("Canvas/UpgradeUI/PanelIAP/IAPPack" + i + "/btn_upgrade")));
		Assert.True(Shown("Canvas/UpgradeUI/PanelIAP/IAPPerk3/btn_upgrade"));
	}

	[Fact]
	public void ANewerVersionOnTheServerAsksToUpdateFromTheStore() {
		// Only latestVersion.txt differs from the shared server, so the update prompt must come
		// from that file's version.
		Environment.SetEnvironmentVariable("GAME_SERVER", serverWith("NgamenNonstop/latestVersion.txt", "2.0.0"));
		StartReturningPlayer();
		Assert.Equal("A new version is out: 2.0.0", Text("Canvas/PopupUI/UIPopupYesBtnLong/txt_content"));
		// Counting the log first lets LogSince return only the lines written by the press that
		// follows.
		int log = EngineHost.Log.Count;
		Press("Canvas/PopupUI/UIPopupYesBtnLong/btn_ok");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.ixsario.NgamenNonstop", LogSince(log));
		Assert.False(Shown("Canvas/PopupUI/UIPopupYesBtnLong"));
	}

	[Fact]
	public void TheInfoPopupShowsTheServersNews() {
		StartReturningPlayer();
		Assert.False(Shown("Canvas/PopupUI/UIPopupYesBtnLong"));
		Press("Canvas/MainUI/btn_options");
		Press("Canvas/PopupUI/UIPopupOption/btn_info");
		// The expected text is read from the bundled news file the server serves, so the popup
		// must show it unchanged.
		Assert.Equal(File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "GameServer/NgamenNonstop/news.txt")), Text("Canvas/PopupUI/UIPopupYesBig/BGContent/txt_content"));
	}

	[Fact]
	public void TheServersHoursAndDatesSwitchTheLuckyCatEventAndTheRamadanPackage() {
		// TZ is set and the cached zone data cleared so local time is recomputed, while
		// GameServer.utcNow fixes the server's clock; the finally restores all three so later
		// tests, run one at a time, see the real clock and zone.
		Environment.SetEnvironmentVariable("TZ", "UTC");
		TimeZoneInfo.ClearCachedData();
		try {
			// A server time at which the event, its notice, the package icon and the package popup
			// are all on.
			GameServer.utcNow = () => new DateTime(2017, 6, 10, 17, 30, 0);
			StartReturningPlayer();
			MainScript main = Find<MainScript>();
			Assert.True(main.kucingKeberuntunganEvent.activeSelf);
			Assert.Equal("Cat hour! Earnings times 1.5", Text(popup));
			Assert.True(main.theUI.btnIconPaketRamadan.activeSelf);
			Assert.True(main.theUI.UIPopupPaketRamadan.activeSelf);
			EngineHost.Quit();

			Environment.SetEnvironmentVariable("TZ", "Asia/Jakarta");
			TimeZoneInfo.ClearCachedData();
			// A server time, read in another zone, at which the event, the icon and the package
			// character content are all off; Start alone suffices because the data folder from the
			// first run is kept.
			GameServer.utcNow = () => new DateTime(2026, 12, 14, 3, 0, 0);
			Start();
			main = Find<MainScript>();
			Assert.False(main.kucingKeberuntunganEvent.activeSelf);
			Assert.False(main.theUI.btnIconPaketRamadan.activeSelf);
			Assert.False(main.theUI.UIContentCharacterRamadan.activeSelf);
		} finally {
			GameServer.utcNow = () => DateTime.UtcNow;
			Environment.SetEnvironmentVariable("TZ", null);
			TimeZoneInfo.ClearCachedData();
		}
	}

	[Fact]
	public void TheActiveCouponPaysOnceAndOtherCodesAreRefused() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		long gold = main.Database.gold;
		// The word pays 5000 gold, reported as 5 K; the same word again is refused and gold stays
		// put.
		coupon("NGAMENHEBAT");
		Assert.Equal(gold + 5000, main.Database.gold);
		Assert.Equal("Coupon accepted! You got 5 K!", Text(popup));
		coupon("NGAMENHEBAT");
		Assert.Equal(gold + 5000, main.Database.gold);
		Assert.Equal("This coupon has been used", Text(popup));
		coupon("SALAH");
		Assert.Equal("The coupon doesn't match", Text(popup));
		// Two more words: one turns on kucingKeberuntungan, the other leaves stars at 1000.
		coupon("NGAMENHEBATkendang");
		Assert.True(main.kucingKeberuntungan.activeSelf);
		coupon("kendangkendangkendang");
		Assert.Equal(1000, main.Database.stars);
	}

	[Fact]
	public void EachCheatWordDoesItsOneThing() {
		// The extra prefs mark stage 1 and character 2 as unlocked, so the clearing words have
		// something to clear.
		StartReturningPlayer(1f, ",\"NgamNonDataStageUnlocked\":\"s:1; 1; 0; 0; \",\"NgamNonDataMainCharUnlocked\":\"s:1; 0; 1; 0; 0; \"");
		MainScript main = Find<MainScript>();
		main.theUI.btnIconPaketRamadan.SetActive(true);
		coupon("hidepaket01");
		Assert.False(main.theUI.btnIconPaketRamadan.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("NgamNonDataIAPRamadan"));
		coupon("clearwarungdata");
		Assert.False(main.mainStageArray[1].GetComponent<BusScript>().isUnlocked);
		coupon("cleararidata");
		Assert.False(main.mainCharArray[2].GetComponent<CharacterScript>().isUnlocked);
		coupon("wheeloffortune");
		Assert.True(Shown("Canvas/PopupUI/UIWheelOfFortune"));
		int day = PlayerPrefs.GetInt("NgamNonDataDailyLongRewardCollected");
		// turnbacktime5 lowers the collected-day count by five, floored at zero: 3 becomes 0 and 7
		// becomes 2.
		coupon("turnbacktime5");
		Assert.Equal(Math.Max(0, day - 5), PlayerPrefs.GetInt("NgamNonDataDailyLongRewardCollected"));

		coupon("showdebugger");
		Assert.True(main.debuggerGO.activeSelf);
		Assert.Equal("debugger active", Text(popup));
		// With the debugger shown, a shake's vibration is recorded as a line drawn by its
		// Reporter.
		EngineHost.Shake();
		Assert.Contains("Vibrate 50 ms", main.debuggerGO.GetComponent<Reporter>().drawnLines);
		coupon("toggledebugger");
		Assert.False(main.debuggerGO.activeSelf);
	}

	void openOptions() { Press("Canvas/MainUI/btn_options"); }

	[Fact]
	public void SignInNamesThePlayerAndItsFailureLeavesAGuest() {
		// A non-empty GAME_PLAYER makes sign-in succeed under that name; an empty one below makes
		// it fail, leaving the Guest name and hiding the load button.
		Environment.SetEnvironmentVariable("GAME_PLAYER", "Tester");
		StartReturningPlayer();
		openOptions();
		Assert.Equal("Tester", Text("Canvas/PopupUI/UIPopupOption/GoogleContent/txt_username"));
		Assert.True(Shown("Canvas/PopupUI/UIPopupOption/GoogleContent/btn_loadCloud"));
		EngineHost.Quit();

		Environment.SetEnvironmentVariable("GAME_PLAYER", "");
		Start();
		Assert.Equal("Couldn't connect, check your internet connection", Text(popup));
		Assert.Equal("Guest", Find<DatabaseScript>().GooglePlayerName);
		openOptions();
		Assert.Equal("Not Logged In", Text("Canvas/PopupUI/UIPopupOption/GoogleContent/txt_username"));
		Assert.False(Shown("Canvas/PopupUI/UIPopupOption/GoogleContent/btn_loadCloud"));
	}

	/// <summary>
	/// Opens the save prompt and checks its question but leaves it unanswered, so callers can
	/// confirm it or change the save data first.
	/// </summary>
	void saveToCloud() {
		openOptions();
		Press("Canvas/PopupUI/UIPopupOption/GoogleContent/btn_saveCloud");
		Assert.Equal("Save your data to the cloud?", Text("Canvas/PopupUI/UIPopupYesNo/txt_content"));
	}

	/// <summary>
	/// Confirms the load at once; the two extra frames let it finish before callers check results.
	/// </summary>
	void loadFromCloud() {
		openOptions();
		Press("Canvas/PopupUI/UIPopupOption/GoogleContent/btn_loadCloud");
		Press("Canvas/PopupUI/UIPopupYesNo/btn_ok");
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void ACloudSaveIsConfirmedOnceAndLoadsBackGoldStarsAndUpgrades() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		main.addGold(5000);
		main.addStars(3);
		saveToCloud();
		Press("Canvas/PopupUI/UIPopupYesNo/btn_ok");
		EngineHost.RunFrames(1);
		Assert.Equal("Your data is saved in the cloud", Text(popup));
		Assert.NotEmpty(Directory.GetFiles(System.IO.Path.Combine(data, "savedgames")));
		// a second save opens the saved game anew and adds a minute to its played time
		Press("Canvas/PopupUI/UIPopupOption/GoogleContent/btn_saveCloud");
		// No prompt is answered for this second save, which shows that only the first one asks.
		EngineHost.RunFrames(2);
		TimeSpan played = TimeSpan.Zero;
		// Reopens the saved game by name; the callback stores its played time, which is read after
		// one more frame.
		GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution("NgamNonDataCloud", GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork, GooglePlayGames.BasicApi.SavedGame.ConflictResolutionStrategy.UseLongestPlaytime, (status, game) => played = game.TotalTimePlayed);
		EngineHost.RunFrames(1);
		// Two saves at one minute each give two minutes.
		Assert.Equal(TimeSpan.FromMinutes(2), played);

		main.addGold(70000);
		main.addStars(40);
		// the passengers on board are paid off before the saved ones board
		long fares = main.arrayPenonton.Select(p => p.GetComponent<PenontonScript>()).Sum(p => p.goldValueDefault + Mathf.FloorToInt(p.kepuasanBonusTemp));
		loadFromCloud();
		// Gold ends at the saved 5000 plus those fares, so the 70000 added after saving is gone;
		// stars return to 3 and seats are refilled to penumpangMax.
		Assert.Equal(5000 + fares, main.Database.gold);
		Assert.Equal(3, main.Database.stars);
		Assert.StartsWith("Cloud data loaded, saved at", Text(popup));
		Assert.Equal(main.Database.penumpangMax, main.arrayPenonton.Count);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ASaveFromTheFutureIsRefused() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		main.addGold(5000);
		saveToCloud();
		// Between the prompt and its confirmation the save's TickTime is set to now in minutes
		// plus 600, so the stored copy claims a future time.
		main.Database.JSONSaveFile.SetField("TickTime", (TimeSpan.FromTicks(DateTime.Now.Ticks).TotalMinutes + 600).ToString());
		Press("Canvas/PopupUI/UIPopupYesNo/btn_ok");
		EngineHost.RunFrames(1);
		main.addGold(100);
		loadFromCloud();
		Assert.Equal("The cloud data is from the future and wasn't loaded", Text(popup));
		// The refused load leaves the 5000 plus the 100 added after saving, and the two passengers
		// already seated.
		Assert.Equal(5100, main.Database.gold);
		Assert.Equal(2, main.arrayPenonton.Count);
	}

	[Fact]
	public void ANewLevelUpdatesTheCloudCopy() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		main.addGold(10000);
		Press("Canvas/MainUI/btn_tabChar");
		EngineHost.RunFrames(1);
		// Buying the first character upgrade asks for a cloud save; confirming writes the
		// upgrade's saved string into the single file under savedgames.
		Press(main.theUI.panelUICharUpgrade.transform.GetChild(0).FindChild("btn_upgrade").gameObject);
		Assert.Equal("Save your data to the cloud?", Text("Canvas/PopupUI/UIPopupYesNo/txt_content"));
		Press("Canvas/PopupUI/UIPopupYesNo/btn_ok");
		string saved = System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(Directory.GetFiles(System.IO.Path.Combine(data, "savedgames")).Single()));
		Assert.Contains("\"UpgGOManager100\":\"150; 1; 1\"", saved);
	}

	[Fact]
	public void TheLeaderboardAndAchievementsShow() {
		StartReturningPlayer();
		Find<MainScript>().addGold(1500000);
		int log = EngineHost.Log.Count;
		openOptions();
		Press("Canvas/PopupUI/UIPopupOption/GoogleContent/btn_leaderboard");
		Press("Canvas/PopupUI/UIPopupOption/GoogleContent/btn_achievements");
		Assert.Contains("Play Games: leaderboard LEADERBOARD_ID_PLACEHOLDER: Player 1500000", LogSince(log));
		Assert.Contains(LogSince(log), l => l.Contains("YOUR_ACHIEVEMENT_ID_1"));
	}

	[Fact]
	public void PackRowsShowTheirContentsAndTheStoreAnswersUnpaidUnlessATestSaysPaid() {
		// The store answers unpaid until storeAnswersPaid is set, so the first press changes no
		// gold.
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		string pack = "Canvas/UpgradeUI/PanelIAP/IAPPack1/";
		Assert.Equal("Fresh Money A", Text(pack + "txt_name"));
		Assert.Equal("Get coins 10 K", Text(pack + "txt_des"));
		Assert.Equal("Nonstop Money A", Text("Canvas/UpgradeUI/PanelIAP/IAPPack4/txt_name"));
		Assert.Equal("Star Pack A", Text("Canvas/UpgradeUI/PanelIAP/IAPPack7/txt_name"));
		long gold = main.Database.gold;
		Press(pack + "btn_upgrade");
		EngineHost.RunFrames(1);
		Assert.Equal(gold, main.Database.gold);

		// From here purchases complete: Pack1 adds 10000 gold and saves it as a string, Pack7
		// gives 50 stars, and each perk sets its own flag.
		IAPButton.storeAnswersPaid = true;
		Press(pack + "btn_upgrade");
		EngineHost.RunFrames(1);
		Assert.Equal(gold + 10000, main.Database.gold);
		Assert.Equal((gold + 10000).ToString(), PlayerPrefs.GetString("NgamNonDataGold"));
		Press("Canvas/UpgradeUI/PanelIAP/IAPPack7/btn_upgrade");
		EngineHost.RunFrames(1);
		Assert.Equal(50, main.Database.stars);
		Press("Canvas/UpgradeUI/PanelIAP/IAPPerk1/btn_upgrade");
		EngineHost.RunFrames(1);
		Assert.True(main.kucingKeberuntungan.activeSelf);
		Assert.Equal("1", PlayerPrefs.GetString("NgamNonDataKucingKeberuntungan"));
		// The IAP tab is opened again before each later perk because Press asserts that the button
		// is shown.
		Press("Canvas/MainUI/btn_tabIAP");
		Press("Canvas/UpgradeUI/PanelIAP/IAPPerk2/btn_upgrade");
		EngineHost.RunFrames(1);
		Assert.Equal(1, PlayerPrefs.GetInt("NgamNonDataArisanJitu"));
		Press("Canvas/MainUI/btn_tabIAP");
		Press("Canvas/UpgradeUI/PanelIAP/IAPPerk3/btn_upgrade");
		EngineHost.RunSeconds(0.2f);
		Assert.Same(main.mainStageArray[3], main.mainBus);
		Assert.Same(main.mainCharArray[4], main.mainChar);
		Assert.Equal(1, PlayerPrefs.GetInt("NgamNonDataIAPRamadan"));
	}

	[Fact]
	public void AnalyticsAndTheQuitNotificationGoToTheLog() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		openOptions();
		Press("Canvas/PopupUI/UIPopupOption/btn_credits");
		Assert.Contains("Analytics: click_credits", EngineHost.Log);
		int log = EngineHost.Log.Count;
		// Computed before quitting: the notice promises 1200 minutes at 0.3 of the per-minute
		// rate, and 72000 s is those 1200 minutes; 100 gold per minute gives 36000.
		int gold = Mathf.FloorToInt(1200 * (0.3f * main.Database.getGoldPerMinute()));
		EngineHost.Quit();
		Assert.Contains("Notification 1 in 72000 s: Ngamen Nonstop: Passengers are waiting! Collect your coins: " + main.Database.formatNumber(gold), LogSince(log));
	}
}
