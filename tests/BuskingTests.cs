/*
 * Plays the busking screen through EngineHost: taps at the screen centre, shakes, button clicks,
 * world taps, and runs of frames or seconds. Results are read back from game fields (MainScript,
 * PenontonScript, UIManager, MissionManager, TutorialScript), the visible texts and the log. Each
 * test starts its own game. Most start as a returning player; the tutorial test starts fresh and
 * picks English first. Log checks take EngineHost.Log.Count before an action, so LogSince looks
 * only at entries written after it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BuskingTests : GameTest {
	static readonly Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);

	/// <summary>
	/// Each passenger's kepuasanBonusTemp, in arrayPenonton order.
	/// </summary>
	static float[] satisfaction(MainScript main) { return main.arrayPenonton.Select(p => p.GetComponent<PenontonScript>().kepuasanBonusTemp).ToArray(); }

	[Fact]
	public void TapsAndShakesPleaseEveryPassengerAndMakeTheSingerDance() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		Assert.Equal(2, main.arrayPenonton.Count);
		// Log length before the first tap, so the vibration check below sees only what the tap and
		// shake wrote.
		int log = EngineHost.Log.Count;

		EngineHost.Tap(centre);
		Assert.All(satisfaction(main), s => Assert.Equal(1f, s));
		EngineHost.Shake();
		// The tap gave 1 to each passenger and the shake brought each to 5, a shake worth 4, which
		// the "+4" value text below confirms.
		Assert.All(satisfaction(main), s => Assert.Equal(5f, s));
		Assert.Contains(EngineHost.VisibleTexts(), t => t.EndsWith("/txt_value: +4"));
		// After one tap and one shake the fever bar stands at 3/30 (0.1), compared to three
		// decimal places.
		Assert.Equal(3f / 30f, Find<UIManager>().UIFeverTimer.fillAmount, 3);
		Assert.Equal(false, main.mainChar.GetComponentInChildren<Animator>().parameters["Idle"]);
		Assert.Equal("shakeSound2", main.mainChar.GetComponent<AudioSource>().clip.name);
		Assert.Contains("Vibrate 50 ms", LogSince(log));

		// every 20th counts the driver's comment
		for (int i = 0; i < 17; i++) EngineHost.Tap(centre);
		// So far there have been 18 taps and one shake, and none of the driver's comments shows.
		// The next tap brings one of them.
		Assert.DoesNotContain(EngineHost.VisibleTexts(), t => t.EndsWith(": Mantab..!!") || t.EndsWith(": Ihirr!!") || t.EndsWith(": Jegerrr!!!!") || t.Contains("Goyang mang") || t.Contains("woyo") || t.Contains("Ahaaay"));
		EngineHost.Tap(centre);
		Assert.Contains(EngineHost.VisibleTexts(), t => t.EndsWith(": Mantab..!!") || t.EndsWith(": Ihirr!!") || t.EndsWith(": Jegerrr!!!!") || t.Contains("Goyang mang") || t.Contains("woyo") || t.Contains("Ahaaay"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void NoVibrationWhenItIsMuted() {
		StartReturningPlayer();
		Find<UIManager>().toggleVibrate();
		int log = EngineHost.Log.Count;
		EngineHost.Shake();
		EngineHost.Tap(centre);
		Assert.DoesNotContain(LogSince(log), l => l.StartsWith("Vibrate"));
	}

	[Fact]
	public void PassengersRideThenPayFarePlusSatisfactionAndOthersBoard() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		DatabaseScript database = main.Database;
		Assert.Equal(database.penumpangMax, main.arrayPenonton.Count);
		Assert.Equal(2, main.arraySeat.Count(s => s.GetComponent<SeatScript>().isTaken));
		EngineHost.Tap(centre);
		EngineHost.Shake();
		// Each passenger's fare is goldValueDefault plus the whole part of its satisfaction. After
		// one tap and one shake that is goldValueDefault + 5 each.
		long fares = main.arrayPenonton.Select(p => p.GetComponent<PenontonScript>()).Sum(p => p.goldValueDefault + Mathf.FloorToInt(p.kepuasanBonusTemp));
		long gold = database.gold;

		EngineHost.RunSeconds(4.5f);
		Assert.Equal(gold + fares, database.gold);
		Assert.Equal(database.formatNumber(database.gold), Find<UIManager>().textDuit.text);
		EngineHost.RunSeconds(2f);
		// After 2 more seconds two passengers ride again, all starting from 0 satisfaction.
		Assert.Equal(2, main.arrayPenonton.Count);
		Assert.All(main.arrayPenonton, p => Assert.Equal(0f, p.GetComponent<PenontonScript>().kepuasanBonusTemp));

		// over two minutes of rides some drop a like coin and some show a comment balloon
		var comments = new HashSet<string>();
		int coins = 0;
		// Coins keeps the highest count seen in any frame, since coins can leave arrayLikeForMoney
		// again. Balloon texts are gathered whenever the balloon shows, and each must come from
		// arrayKomentarPenonton.
		for (int frame = 0; frame < 7200; frame++) {
			EngineHost.RunFrames(1);
			if (Shown("Canvas/UIBalloonText")) comments.Add(Text("Canvas/UIBalloonText/txt_content"));
			coins = System.Math.Max(coins, main.arrayLikeForMoney.Count);
		}
		Assert.True(coins > 0);
		Assert.NotEmpty(comments);
		Assert.All(comments, c => Assert.Contains(c, main.arrayKomentarPenonton));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void AFullBarStartsFeverWhichRunsOutAndTheNextFeverFillsSlower() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		BusScript bus = main.mainBus.GetComponent<BusScript>();
		// Twenty shakes leave the bar just short of full, so the following tap is the one that
		// starts fever.
		for (int i = 0; i < 20; i++) EngineHost.Shake();
		Assert.False(main.feverMode);
		EngineHost.Tap(centre);
		Assert.True(main.feverMode);
		Assert.True(Shown("Canvas/MainUI/UIPopupFeverMode"));
		Assert.Equal("TKursiFever", bus.GOKursi.GetComponent<MeshRenderer>().material.mainTexture.name);
		Assert.False(bus.frontWindow.activeSelf);
		float before = main.arrayPenonton[0].GetComponent<PenontonScript>().kepuasanBonusTemp;
		EngineHost.Tap(centre);
		// During fever a tap adds 2 to a passenger's satisfaction instead of 1.
		Assert.Equal(before + 2f, main.arrayPenonton[0].GetComponent<PenontonScript>().kepuasanBonusTemp);

		EngineHost.RunSeconds(1f);
		Assert.True(main.feverMode);
		EngineHost.RunSeconds(29.1f);
		// Fever is still on after 1 s and over by 30.1 s.
		Assert.False(main.feverMode);
		Assert.False(Shown("Canvas/MainUI/UIPopupFeverMode"));
		Assert.True(bus.frontWindow.activeSelf);
		EngineHost.Shake();
		// After fever one shake leaves feverTimer at 1.
		Assert.Equal(1f, main.feverTimer);
	}

	[Fact]
	public void ALikeCoinTappedGivesItsGoldOnceAndCountsForItsMission() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		MissionManager missions = Find<MissionManager>();
		// Mission 7 is the one whose point the coin tap below raises to 1.
		missions.setMissionContent(7);
		main.arrayPenonton[0].GetComponent<PenontonScript>().showLikeForMoney();
		GameObject coin = main.arrayLikeForMoney[0];
		long worth = coin.GetComponent<ClickAndGetMoney>().moneyGet;
		EngineHost.RunSeconds(1.1f);
		Vector3 at = coin.transform.position;
		long gold = main.Database.gold;

		EngineHost.TapWorld(at);
		Assert.Equal(gold + worth, main.Database.gold);
		Assert.Equal(1, missions.currentActiveMissionToken.point);
		Assert.Empty(main.arrayLikeForMoney);
		// The coin was destroyed, so Unity's null rule makes it false. A second tap on the same
		// spot adds no gold.
		Assert.False(coin);
		EngineHost.TapWorld(at);
		Assert.Equal(gold + worth, main.Database.gold);
	}

	[Fact]
	public void TheTutorialAdvancesByTapsShakesAndButtonsAndEnds() {
		Start();
		EngineHost.Click("Canvas/PopupLanguageAwal/btn_english");
		EngineHost.RunFrames(2);
		EngineHost.Click("Canvas/Opening/btn_start");
		EngineHost.RunSeconds(1f);
		TutorialScript tutorial = Find<TutorialScript>();
		UIManager ui = Find<UIManager>();
		void taps(int n) { for (int i = 0; i < n; i++) EngineHost.Tap(centre); EngineHost.RunFrames(1); }
		void shakes(int n) { for (int i = 0; i < n; i++) EngineHost.Shake(); }
		// Clicks btn_next on the panel of the current step. For example, step 4 gives
		// "Canvas/Tutorial/Tut04/btn_next". The click's result is asserted true.
		void next() { Assert.True(EngineHost.Click("Canvas/Tutorial/Tut" + tutorial.tutorialStep.ToString("00") + "/btn_next")); }

		taps(3);
		Assert.Equal(2, tutorial.tutorialStep);
		Assert.True(Shown("Canvas/Tutorial/Tut02"));
		Assert.False(Shown("Canvas/Tutorial/Tut01"));
		Assert.False(ui.tabCharBtn.activeSelf);
		taps(3);
		taps(2);
		Assert.True(Shown("Canvas/Tutorial/Tut03/instructions"));
		taps(18);
		Assert.Equal(4, tutorial.tutorialStep);
		next();
		taps(50);
		Assert.Equal(6, tutorial.tutorialStep);
		next();
		shakes(5);
		Assert.Equal(8, tutorial.tutorialStep);
		next(); next();
		shakes(20);
		Assert.Equal(11, tutorial.tutorialStep);
		next();
		EngineHost.RunSeconds(1.2f);
		Assert.True(ui.tabCharBtn.activeSelf && ui.tabIAPBtn.activeSelf && ui.btnLeftPanel.activeSelf);
		next(); next();
		// the fever from the earlier shakes runs out before the bar can fill again
		EngineHost.RunSeconds(30f);
		// At most 300 shakes, stopping as soon as the step leaves 14, so a stuck tutorial fails
		// the assert below instead of looping forever.
		for (int i = 0; i < 300 && tutorial.tutorialStep == 14; i++) EngineHost.Shake();
		Assert.Equal(15, tutorial.tutorialStep);
		Assert.False(ui.btnOptions.activeSelf);
		for (int i = 0; i < 300 && tutorial.tutorialStep == 15; i++) EngineHost.Shake();
		Assert.Equal(16, tutorial.tutorialStep);
		EngineHost.RunSeconds(1.1f);
		Assert.True(ui.btnOptions.activeSelf);
		next();
		Assert.False(tutorial.gameObject.activeSelf);
		Assert.Contains("Analytics: PlayTutorialFinish", EngineHost.Log);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void TipsShowAfterThreeIdleMinutesAndATapClosesThem() {
		StartReturningPlayer();
		EngineHost.Tap(centre);
		EngineHost.RunSeconds(178f);
		Assert.False(Shown("Canvas/PopupUI/UIPopupTipsControl"));
		// Tips stay hidden 178 s after the last tap and show by 181 s, around the three-minute
		// mark.
		EngineHost.RunSeconds(3f);
		Assert.True(Shown("Canvas/PopupUI/UIPopupTipsControl"));
		EngineHost.Tap(centre);
		Assert.False(Shown("Canvas/PopupUI/UIPopupTipsControl"));
	}
}
