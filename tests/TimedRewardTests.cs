/*
 * Checks the game's timed and chance rewards by driving taps, shakes, button presses and elapsed
 * time through EngineHost. It reads the results from MainScript, the managers and the popup texts.
 * Each test starts a returning player, some with extra saved prefs passed as JSON fragments in the
 * playerprefs format, with s: marking strings and i: marking ints. The tests cover the drummer,
 * the arisan box, the cockroach, the daily rewards with the wheel of fortune, and two mini games.
 * holdFares and its use in openArisan keep passenger fares out of the gold differences that are
 * compared.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TimedRewardTests : GameTest {
	/// <summary>
	/// Computed once when the type is initialised; taps here land in the middle of the screen.
	/// </summary>
	static readonly Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);

	[Fact]
	public void TheDrummerAskedByATapPlaysSixtySecondsThenOffersToDoubleHisResultAndWaitsTwoHours() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		Assert.True(main.tukangKendang.activeSelf);
		EngineHost.TapWorld(main.tukangKendang.transform.position);
		Assert.Equal("The drummer will play along for 60 seconds! Your earnings multiply.", Text("Canvas/PopupUI/UIPopupYes/txt_content"));
		Press("Canvas/PopupUI/UIPopupYes/btn_ok");
		Assert.Equal(60f, main.timerActiveTukangKendang, 0);
		// The drummer's collider is off while he plays, so he cannot be tapped again during the
		// session.
		Assert.False(main.tukangKendang.GetComponent<BoxCollider>().enabled);
		float before = main.arrayPenonton[0].GetComponent<PenontonScript>().kepuasanBonusTemp;
		// Each screen tap during the session adds 2 to the first passenger's temporary
		// satisfaction bonus.
		EngineHost.Tap(centre);
		Assert.Equal(before + 2f, main.arrayPenonton[0].GetComponent<PenontonScript>().kepuasanBonusTemp);
		EngineHost.RunSeconds(3.1f);
		Assert.True(Find<UIManager>().UITimerMain.gameObject.activeSelf);

		// 3.1 plus 58 seconds makes 61.1, past the 60-second session, so the drummer has left and
		// his result is shown.
		EngineHost.RunSeconds(58f);
		Assert.False(main.tukangKendang.activeSelf);
		Assert.True(main.hasilKendangan > 0);
		Assert.True(Shown("Canvas/PopupUI/UIPopupHasilKendang"));
		Assert.False(Shown("Canvas/PopupUI/UIPopupHasilKendangNoAds"));
		Assert.Equal(main.Database.formatNumber(main.hasilKendangan), Text("Canvas/PopupUI/UIPopupHasilKendang/txt_content_prize"));
		// The two-hour wait of 7200 seconds, less the frames already run; 7199.x seconds formats
		// as 01:59:xx.
		Assert.InRange(main.timerWaitTukangKendang, 7190f, 7200f);
		Assert.StartsWith("01:59:", Text("Canvas/MainUI/txt_waitKendang"));
	}

	[Fact]
	public void AnAdSummonsTheDrummerForTwoMinutesAndThreeCallsEarnTheAchievement() {
		// A saved wait of 7000 keeps the drummer away at start, and mission 3 is the one that this
		// summon counts toward.
		StartReturningPlayer(1f, ",\"NgamNonDataWait\":\"s:7000; 0; 0\",\"NgamNonDataCurMission\":\"i:3\"");
		MainScript main = Find<MainScript>();
		UIManager ui = Find<UIManager>();
		Assert.False(main.tukangKendang.activeSelf);
		Press(ui.UIContentTukangKendang.transform.FindChild("btn_upgrade").gameObject);
		Press("Canvas/PopupUI/UIPopupYesNo/btn_ok");
		EngineHost.RunFrames(1);
		Assert.Equal(120f, main.timerActiveTukangKendang, 0);
		// An ad summon plays for 120 seconds and starts a 600-second wait before the next ad
		// summon.
		Assert.Equal(600f, main.timerWaitMasKendangAd, 0);
		Assert.Equal(1, Find<MissionManager>().currentActiveMissionToken.point);

		// The log length is taken here so that LogSince searches only the lines written by the two
		// later summons.
		int log = EngineHost.Log.Count;
		for (int i = 0; i < 2; i++) {
			// The icon is forced active so its button can be pressed again despite the ad wait;
			// with the first summon this makes three.
			ui.btnIconKendang.SetActive(true);
			Press("Canvas/MainUI/btn_iconKendang");
			Press("Canvas/PopupUI/UIPopupKendangIklan/btn_ok");
			EngineHost.RunFrames(1);
			Assert.Equal(120f, main.timerActiveTukangKendang, 0);
		}
		Assert.Contains(LogSince(log), l => l.StartsWith("Play Games: achievement YOUR_ACHIEVEMENT_ID_4"));
	}

	/// <summary>
	/// The box appears within 90 seconds of play. Tapping it hides it and opens the arisan
	/// tutorial, and dismissing that leaves the arisan popup open. Fares are then held so that
	/// later gold differences come only from the arisan.
	/// </summary>
	void openArisan() {
		MainScript main = Find<MainScript>();
		Assert.False(main.boxArisan.activeSelf);
		EngineHost.RunSeconds(90f);
		Assert.True(main.boxArisan.activeSelf);
		EngineHost.TapWorld(main.boxArisan.transform.position);
		Assert.False(main.boxArisan.activeSelf);
		Press("Canvas/PopupUI/UIPopupTutorialArisan/btn_ok");
		Assert.True(Shown("Canvas/PopupUI/UIPopupArisan"));
		holdFares(main);
	}

	// the passengers on board wait, so that no fare lands among the gold a test counts
	static void holdFares(MainScript main) { foreach (GameObject p in main.arrayPenonton) p.GetComponent<PenontonScript>().pauseWaiting(); }

	[Fact]
	public void TwentyShakesWinTheArisanAndAnAdDoublesItWithinTheDailyLimit() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		openArisan();
		long gold = main.Database.gold;
		// Twenty shakes complete the arisan, and the prize must land between 1000 and 10000 gold.
		for (int i = 0; i < 20; i++) EngineHost.Shake();
		string arisan = "Canvas/PopupUI/UIPopupArisan/";
		long prize = main.Database.gold - gold;
		Assert.InRange(prize, 1000, 10000);
		Assert.Equal(main.Database.formatNumber(prize), Text(arisan + "PanelContent/txt_content_prize"));
		Assert.Equal("Watch an ad (2)", Text(arisan + "btn_iklan/txt"));
		// Watching the ad sets the daily ad count pref to 1 and pays the prize again; a prize of
		// 3000 leaves gold 6000 above the starting amount.
		Press(arisan + "btn_iklan");
		EngineHost.RunFrames(1);
		Assert.Equal(1, PlayerPrefs.GetInt("NgamNonVideoAdsLimit"));
		Assert.Equal(gold + 2 * prize, main.Database.gold);
		Assert.Equal("Your arisan prize is now " + main.Database.formatNumber(2 * prize), Text("Canvas/PopupUI/UIPopupYes/txt_content"));
	}

	[Fact]
	public void WithoutTwentyShakesInTenSecondsTheArisanFails() {
		StartReturningPlayer();
		openArisan();
		// Ten shakes fall short of twenty, and ten more seconds pass the time limit, so the popup
		// closes with a failure message.
		for (int i = 0; i < 10; i++) EngineHost.Shake();
		EngineHost.RunSeconds(10f);
		Assert.False(Shown("Canvas/PopupUI/UIPopupArisan"));
		Assert.Equal("Time's up, the arisan failed!", Text("Canvas/PopupUI/UIPopupYes/txt_content"));
	}

	[Fact]
	public void ArisanJituPaysFourTimesThePrize() {
		// With the ArisanJitu pref at 1, the ad button is relabelled and pays three more prizes; a
		// prize of 2000 leaves gold 8000 above the start.
		StartReturningPlayer(1f, ",\"NgamNonDataArisanJitu\":\"i:1\"");
		MainScript main = Find<MainScript>();
		openArisan();
		long gold = main.Database.gold;
		for (int i = 0; i < 20; i++) EngineHost.Shake();
		string arisan = "Canvas/PopupUI/UIPopupArisan/";
		long prize = main.Database.gold - gold;
		Assert.Equal("Arisan Jitu", Text(arisan + "btn_iklan/txt"));
		Press(arisan + "btn_iklan");
		Assert.Equal(gold + 4 * prize, main.Database.gold);
	}

	[Fact]
	public void TheCockroachHitWithTheSandalPaysAndCountsForItsMission() {
		StartReturningPlayer(1f, ",\"NgamNonDataCurMission\":\"i:0\"");
		MainScript main = Find<MainScript>();
		KecoaManager kecoa = Find<KecoaManager>();
		Assert.False(kecoa.kecoa.activeSelf);
		// The cockroach shows after 30 seconds of play. Pressing it brings the sandal, and 0.6
		// seconds later it is gone, with 140 gold paid and mission 0 advanced.
		EngineHost.RunSeconds(30f);
		Assert.True(kecoa.kecoa.activeSelf);
		holdFares(main);
		long gold = main.Database.gold;
		Press("Canvas/MainUI/Kecoa/kecoa");
		Assert.True(kecoa.sandal.activeSelf);
		EngineHost.RunSeconds(0.6f);
		Assert.False(kecoa.kecoa.activeSelf);
		Assert.Equal(gold + 140, main.Database.gold);
		Assert.Equal(1, Find<MissionManager>().currentActiveMissionToken.point);
	}

	[Fact]
	public void NoCockroachDuringTheTutorial() {
		Start();
		EngineHost.Click("Canvas/PopupLanguageAwal/btn_english");
		EngineHost.RunFrames(2);
		EngineHost.Click("Canvas/Opening/btn_start");
		// 32 seconds is past the point where the cockroach appears for a returning player, yet it
		// stays hidden while the tutorial is active.
		EngineHost.RunSeconds(32f);
		Assert.True(Find<TutorialScript>().gameObject.activeSelf);
		Assert.False(Find<KecoaManager>().kecoa.activeSelf);
	}

	/// <summary>
	/// wheelDone marks today's wheel as spun and the daily reward as unclaimed. today stores the
	/// current local date as yyyy-MM-dd, so the save does not count as a new day.
	/// </summary>
	const string wheelDone = ",\"NgamNonDataWheelOfFortune\":\"s:1\",\"NgamNonDataDailyLongReward\":\"s:0\"";
	static string today { get { return ",\"NgamNonDataDateToday\":\"s:" + DateTime.Now.ToString("yyyy-MM-dd") + "\""; } }

	[Fact]
	public void TodaysDailyRewardIsClaimedOnceAndTheBadgeClears() {
		// Since the wheel is already done, the daily rewards button opens the daily reward popup
		// instead of the wheel.
		StartReturningPlayer(1f, wheelDone + today);
		MainScript main = Find<MainScript>();
		// a fresh save's first day is the first token
		Assert.Equal(0, PlayerPrefs.GetInt("NgamNonDataDailyLongRewardCollected"));
		Assert.True(Shown("Canvas/MainUI/btn_dailyRewards/icon_new"));
		Press("Canvas/MainUI/btn_dailyRewards");
		string daily = "Canvas/PopupUI/UIPopupDailyReward/";
		Assert.True(Shown("Canvas/PopupUI/UIPopupDailyReward"));
		// Pressing a day shows its tooltip; Day3 offers 100 times the total fare.
		Press(daily + "Content/Day3");
		Assert.Equal("Coins: " + main.Database.formatNumber(main.Database.getGoldTotalTarif() * 100), Text(daily + "ToolTips/Text"));
		long gold = main.Database.gold;
		long prize = EngineHost.Find(daily + "Content/Day1").GetComponent<PopupDailyRewardToken>().prizeCoin;
		Assert.False(Shown(daily + "Content/Day1/img_claim"));
		Press(daily + "btn_claim");
		Assert.Equal(gold + prize, main.Database.gold);
		Assert.Equal(main.Database.formatNumber(prize), Text("Canvas/PopupUI/UIPopupPrizeDaily/txt_prize"));
		Assert.False(Shown("Canvas/PopupUI/UIPopupDailyReward"));
		Assert.False(Shown("Canvas/MainUI/btn_dailyRewards/icon_new"));
		// Once claimed, reopening the popup shows Day1 stamped and Day2 not, and the claim button
		// is disabled.
		Assert.Equal("1", PlayerPrefs.GetString("NgamNonDataDailyLongReward"));
		Press("Canvas/MainUI/btn_dailyRewards");
		Assert.True(EngineHost.Find(daily + "Content/Day1/img_claim").activeSelf);
		Assert.False(EngineHost.Find(daily + "Content/Day2/img_claim").activeSelf);
		Assert.False(EngineHost.Find(daily + "btn_claim").GetComponent<Button>().interactable);
	}

	[Fact]
	public void ANewDayMakesTheNextTokenTodaysAndTheSeventhGivesTheTV() {
		// A saved date of "0" differs from today, so loading raises the collected count from 5 to
		// 6, making the seventh token today's. Its claim switches on the bus TV.
		StartReturningPlayer(1f, ",\"NgamNonDataDailyLongReward\":\"s:1\",\"NgamNonDataDateToday\":\"s:0\",\"NgamNonDataDailyLongRewardCollected\":\"i:5\"");
		MainScript main = Find<MainScript>();
		Assert.Equal(6, PlayerPrefs.GetInt("NgamNonDataDailyLongRewardCollected"));
		// the new day's first visit goes to the wheel of fortune; after it, to the daily rewards
		Press("Canvas/MainUI/btn_dailyRewards");
		Press("Canvas/PopupUI/UIWheelOfFortune/btn_spin");
		EngineHost.RunSeconds(6f);
		Press("Canvas/PopupUI/UIWheelOfFortune/btn_claimWheel");
		Press("Canvas/MainUI/btn_dailyRewards");
		Assert.False(main.mainBus.GetComponent<BusScript>().GOTV.activeSelf);
		Press("Canvas/PopupUI/UIPopupDailyReward/btn_claim");
		Assert.True(main.mainBus.GetComponent<BusScript>().GOTV.activeSelf);
		Assert.Equal("TV", Text("Canvas/PopupUI/UIPopupPrizeDaily/txt_prize"));
	}

	[Fact]
	public void TheWheelSpinsOnceADayStopsOnATokenAndAnAdGivesAnotherSpin() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		WheelOfFortuneManager wheel = Find<UIManager>().UIWheelOfFortune.GetComponent<WheelOfFortuneManager>();
		Press("Canvas/MainUI/btn_dailyRewards");
		Assert.True(wheel.gameObject.activeSelf);
		Press("Canvas/PopupUI/UIWheelOfFortune/btn_spin");
		Assert.Equal("1", PlayerPrefs.GetString("NgamNonDataWheelOfFortune"));
		EngineHost.RunSeconds(6f);
		Assert.True(wheel.btnClaim.activeSelf);
		// The wheel has 8 segments of 45 degrees each; a stop at z = 135 gives id 3, and % 8 maps
		// a full 360 back to 0.
		int id = Mathf.RoundToInt(wheel.rotatingWheel.transform.localEulerAngles.z / 45f) % 8;
		// The stop angle must be a multiple of 45 to two decimal places, so the wheel rests on a
		// segment.
		Assert.Equal(0f, wheel.rotatingWheel.transform.localEulerAngles.z % 45f, 2);

		// the ad gives another spin instead of the claim
		Press("Canvas/PopupUI/UIWheelOfFortune/btn_iklan");
		EngineHost.RunFrames(1);
		Assert.False(wheel.btnClaim.activeSelf);
		Assert.True(wheel.btnSpin.activeSelf);
		Press("Canvas/PopupUI/UIWheelOfFortune/btn_spin");
		EngineHost.RunSeconds(6f);
		id = Mathf.RoundToInt(wheel.rotatingWheel.transform.localEulerAngles.z / 45f) % 8;
		// The child at index id is taken as the token at the stop angle, which requires the
		// children to be ordered by angle.
		WheelOfFortuneToken token = wheel.rotatingWheel.transform.GetChild(id).GetComponent<WheelOfFortuneToken>();
		long gold = main.Database.gold;
		int stars = main.Database.stars;
		Press("Canvas/PopupUI/UIWheelOfFortune/btn_claimWheel");
		Assert.False(wheel.gameObject.activeSelf);
		// Star tokens add their value to stars. Gold tokens add the value times the character
		// bonus, rounded; 500 at 1.2 gives 600.
		if (token.isStar) Assert.Equal(stars + token.value, main.Database.stars);
		else Assert.Equal(gold + Mathf.RoundToInt(token.value * main.Database.characterBonusMultiplier), main.Database.gold);
		Assert.True(Shown("Canvas/PopupUI/UIPopupPrizeWheel"));
		// With today's spin used, the button now opens the daily rewards instead of the wheel.
		Press("Canvas/MainUI/btn_dailyRewards");
		Assert.False(wheel.gameObject.activeSelf);
		Assert.True(Shown("Canvas/PopupUI/UIPopupDailyReward"));
	}

	[Fact]
	public void MiniGameOneUnlocksAtZeroPlaysARoundOfTapsAndPays() {
		// The saved mini game timer of 3 keeps the button locked at first and runs out within the
		// next two seconds.
		StartReturningPlayer(1.5f, ",\"NgamNonTM1\":\"i:3\",\"NgamNonDataCurMission\":\"i:1\"");
		MainScript main = Find<MainScript>();
		MiniGameManager miniGames = Find<MiniGameManager>();
		Assert.False(EngineHost.Click("Canvas/MainUI/btn_miniGame1"));
		EngineHost.RunSeconds(2f);
		Assert.False(Shown("Canvas/MainUI/btn_miniGame1/txt_time"));
		Press("Canvas/MainUI/btn_miniGame1");
		Press("Canvas/PopupUI/UIPopupTutorialMiniGame1/btn_ok");
		Assert.True(miniGames.isMiniGameMode);
		Assert.False(main.gameObject.activeSelf);
		Assert.True(miniGames.miniGame1GO.activeSelf);
		Assert.Equal(1, Find<MissionManager>().currentActiveMissionToken.point);
		long gold = main.Database.gold;
		int sounds = AudioSource.oneShots.Count;
		// Each of the 12 taps plays the like sound once, and the round pays 12 times the average
		// fare per passenger when it ends after ten seconds.
		for (int i = 0; i < 12; i++) EngineHost.Tap(centre);
		Assert.Equal(12, AudioSource.oneShots.Skip(sounds).Count(s => s == "miniGame1LikeSound"));
		EngineHost.RunSeconds(10f);
		Assert.False(miniGames.isMiniGameMode);
		Assert.True(main.gameObject.activeSelf);
		Assert.False(miniGames.miniGame1GO.activeSelf);
		Assert.Equal(gold + 12 * main.Database.getGoldRata2Penumpang(), main.Database.gold);
		// The passenger list is refilled to the maximum once the main game is active again.
		Assert.Equal(main.Database.penumpangMax, main.arrayPenonton.Count);
		Assert.False(EngineHost.Click("Canvas/MainUI/btn_miniGame1"));
		// A one-hour cooldown of 3600 seconds shows 00:59:59 right after the round.
		Assert.Equal("00:59:59", Text("Canvas/MainUI/btn_miniGame1/txt_time"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void MiniGameTwoSwitchesItselfOnAndCountsShakes() {
		// A saved timer of 1 lets mini game 2 unlock within one second, without any waiting like
		// mini game 1's.
		StartReturningPlayer(1f, ",\"NgamNonTM2\":\"i:1\"");
		MainScript main = Find<MainScript>();
		MiniGameManager miniGames = Find<MiniGameManager>();
		EngineHost.RunSeconds(1f);
		Press("Canvas/MainUI/btn_miniGame2");
		Press("Canvas/PopupUI/UIPopupTutorialMiniGame2/btn_ok");
		Assert.True(miniGames.miniGame2GO.activeSelf);
		long gold = main.Database.gold;
		for (int i = 0; i < 5; i++) EngineHost.Shake();
		EngineHost.RunSeconds(10f);
		Assert.False(miniGames.miniGame2GO.activeSelf);
		Assert.Equal(gold + 5 * main.Database.getGoldRata2Penumpang(), main.Database.gold);
		// Five shakes pay five average fares, and the cooldown restarts at about 5400 seconds,
		// less the frames already run.
		Assert.InRange(miniGames.timerMiniGame2, 5398, 5400);
	}
}
