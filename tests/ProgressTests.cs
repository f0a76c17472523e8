/*
 * Tests the progress rules: buying upgrades with gold or stars, choosing character and stage,
 * claiming missions, keeping progress across a quit and restart, offline earnings and clock
 * checks, options, language and the full data wipe. row and buy find an upgrade row by child index
 * and its btn_upgrade button. startAway makes the game see time passed while closed by moving the
 * time saved in the prefs file, then starting again.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest {
	/// <summary>
	/// Rows are taken by position, so index 0 is a panel's first row, such as Vocal Lessons in the
	/// character panel.
	/// </summary>
	static GameObject row(GameObject panel, int index) { return panel.transform.GetChild(index).gameObject; }
	static GameObject buy(GameObject upgradeRow) { return upgradeRow.transform.FindChild("btn_upgrade").gameObject; }

	[Fact]
	public void BuyingUpgradesTakesGoldRaisesLevelsAndChangesTheLooks() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		UIManager ui = Find<UIManager>();
		main.addGold(10000);
		Press("Canvas/MainUI/btn_tabChar");
		Assert.True(ui.panelUICharUpgrade.activeInHierarchy);
		EngineHost.RunFrames(1);
		GameObject mic = row(ui.panelUICharUpgrade, 0);
		UpgradeGOManager micData = mic.GetComponent<UIContentUpgrade>().sourceGOScript;
		Assert.Equal("Vocal Lessons", mic.transform.FindChild("txt_name").GetComponent<Text>().text);
		Assert.Equal("300", mic.transform.FindChild("btn_upgrade/txt_price".Split('/')[0]).FindChild("txt_price").GetComponent<Text>().text);

		Press(buy(mic));
		// Gold drops by the shown price, 10000 - 300 = 9700, and the step sets level and sublevel
		// to 1 and the next price to 150.
		Assert.Equal(9700, main.Database.gold);
		Assert.Equal(1, micData.level);
		Assert.Equal(1, micData.sublevel);
		Assert.Equal(150, micData.price);
		Assert.Equal(1.1f, main.Database.characterBonusMultiplier, 3);
		Assert.Equal(1, main.mainChar.GetComponent<CharacterScript>().myVocalParticleSystem.maxParticles);
		// The upgrade is saved both in PlayerPrefs and in the JSON save, where it is a quoted
		// string.
		Assert.Equal("150; 1; 1", PlayerPrefs.GetString("UpgGOManager100"));
		Assert.Equal("\"150; 1; 1\"", main.Database.JSONSaveFile.GetField("UpgGOManager100").ToString());
		// Buying closes the upgrade panel, so each later purchase opens its tab again.
		Assert.False(ui.UpgradeUI.activeSelf);

		// a bus upgrade: the seats get their level-1 look and keep both their materials through the
		// flash; the second step raises the fare
		MeshRenderer seatMesh = main.mainBus.GetComponent<BusScript>().GOKursi.GetComponent<MeshRenderer>();
		seatMesh.materials = new[] { seatMesh.material, new Material(seatMesh.material) };
		Press("Canvas/MainUI/btn_tabBus");
		EngineHost.RunFrames(1);
		GameObject seats = row(ui.panelUIStageUpgrade, 0);
		Press(buy(seats));
		Assert.Equal("TKursiLv1", seatMesh.material.mainTexture.name);
		// 3.2 s lets the flash run out before the materials are counted.
		EngineHost.RunSeconds(3.2f);
		Assert.Equal(2, seatMesh.materials.Length);
		int fare = main.Database.getGoldTotalTarif();
		Press("Canvas/MainUI/btn_tabBus");
		EngineHost.RunFrames(1);
		Press(buy(row(ui.panelUIStageUpgrade, 0)));
		// The second step raises the total fare by penumpangMax: with 2 passengers a total of 10
		// becomes 12.
		Assert.Equal(fare + main.Database.penumpangMax, main.Database.getGoldTotalTarif());
		Assert.Equal(main.Database.getGoldTotalTarif().ToString(), Text("Canvas/UpgradeUI/BGOpt/ui_TotalTarif/txt_value"));

		// a new route brings a new passenger
		Press("Canvas/MainUI/btn_tabRoute");
		EngineHost.RunSeconds(0.2f);
		Press(buy(row(ui.panelUIRouteUpgrade, 1)));
		// Route row 1 raises the passenger count from 2 to 3 and seats a third passenger.
		Assert.Equal(3, main.Database.penumpangMax);
		Assert.Equal(3, main.arrayPenonton.Count);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void TooLittleGoldOrStarsShowsTheShortfallAndSpendsNothing() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		UIManager ui = Find<UIManager>();
		main.addGold(100);
		Press("Canvas/MainUI/btn_tabChar");
		EngineHost.RunFrames(1);
		// With 100 gold the first row, priced 300, is refused: nothing is spent, the level stays 0
		// and the popup names the shortfall, 300 - 100 = 200.
		Press(buy(row(ui.panelUICharUpgrade, 0)));
		Assert.Equal(100, main.Database.gold);
		Assert.Equal(0, main.Database.arrayGOUpgChar[0].GetComponent<UpgradeGOManager>().level);
		Assert.True(Shown("Canvas/PopupUI/UIPopupDuitKurang"));
		Assert.Equal("You need 200. \n\nKeep busking to earn coins!", Text("Canvas/PopupUI/UIPopupDuitKurang/txt_content"));

		// the dance moves are unlocked with stars
		main.addStars(10);
		Press(buy(row(ui.panelUICharUpgrade, 2)));
		Assert.Equal(10, main.Database.stars);
		// Row 2 costs stars: holding 10 leaves a shortfall of 8, so its price is 18, and after
		// adding 8 the buy leaves 0 stars.
		Assert.StartsWith("You need stars: 8", Text("Canvas/PopupUI/UIPopupDuitKurang/txt_content"));
		main.addStars(8);
		Press(buy(row(ui.panelUICharUpgrade, 2)));
		Assert.Equal(0, main.Database.stars);
		Assert.Equal(1, main.Database.arrayGOUpgChar[2].GetComponent<UpgradeGOManager>().level);
	}

	[Fact]
	public void SwitchingCharacterAndStageThroughTheirSelectionPopups() {
		// The prefs unlock character 3 and stage 1, so both can be chosen without buying.
		StartReturningPlayer(1f, ",\"NgamNonDataMainCharUnlocked\":\"s:1; 0; 0; 1; 0; \",\"NgamNonDataStageUnlocked\":\"s:1; 1; 0; 0; \"");
		MainScript main = Find<MainScript>();
		Find<UIManager>().showPopupCharSelect();
		EngineHost.RunFrames(1);
		string chars = "Canvas/PopupUI/UIPopupCharacterSelect/";
		// The active character shows a status line and no button, a locked one a buy label with
		// its price, an unlocked one an equip label.
		Assert.Equal("Karakter sedang aktif", Text(chars + "Character0/txt_des"));
		Assert.False(Shown(chars + "Character0/btn_upgrade"));
		Assert.Equal("Beli", Text(chars + "Character1/btn_upgrade/Text"));
		Assert.Equal(main.Database.formatNumber(main.mainCharArray[1].GetComponent<CharacterScript>().price), Text(chars + "Character1/btn_upgrade/txt_price"));
		Assert.Equal("Pasang", Text(chars + "Character3/btn_upgrade/Text"));
		Press(chars + "Character3/btn_upgrade");
		Press("Canvas/PopupUI/UIPopupYesNo/btn_ok");
		EngineHost.RunSeconds(0.2f);
		Assert.Same(main.mainCharArray[3], main.mainChar);
		Assert.True(main.mainChar.activeSelf);
		Assert.False(main.mainCharArray[0].activeSelf);
		// Switching character replaces the character upgrade list, which now holds 7 entries; the
		// stage switch below gives 9.
		Assert.Equal(7, main.Database.arrayGOUpgChar.Count);
		Assert.Equal(3, PlayerPrefs.GetInt("NgamNonDataCharID"));

		Find<UIManager>().showPopupStageSelect();
		EngineHost.RunFrames(1);
		Press("Canvas/PopupUI/UIPopupStageSelect/Stage1/btn_upgrade");
		Press("Canvas/PopupUI/UIPopupYesNo/btn_ok");
		EngineHost.RunSeconds(0.2f);
		BusScript bus = main.mainStageArray[1].GetComponent<BusScript>();
		Assert.Same(main.mainStageArray[1], main.mainBus);
		Assert.False(main.mainStageArray[0].activeSelf);
		// The driver moves to the new bus's posSupir facing 180 degrees, and every passenger's
		// seat sits under that bus's ContainerPosPenonton.
		Assert.Equal(bus.posSupir, main.pakSupir.transform.position);
		Assert.Equal(180f, main.pakSupir.transform.eulerAngles.y);
		Assert.All(main.arrayPenonton, p => Assert.Same(bus.transform.FindChild("ContainerPosPenonton"), p.GetComponent<PenontonScript>().currentSeat.transform.parent));
		Assert.Equal(9, main.Database.arrayGOUpgStage.Count);
		Assert.Equal(1, PlayerPrefs.GetInt("NgamNonDataStageID"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void AFullMissionIsClaimedForItsPrizeAndANewOneIsDrawn() {
		StartReturningPlayer(1f, ",\"NgamNonDataCurMission\":\"i:9\"");
		MainScript main = Find<MainScript>();
		MissionManager missions = Find<MissionManager>();
		Assert.Equal(9, missions.currentActiveMissionToken.ID);
		EngineHost.Shake();
		// A shake adds no point; each of the 30 taps adds one, completing the mission.
		Assert.Equal(0, missions.currentActiveMissionToken.point);
		for (int i = 0; i < 30; i++) EngineHost.Tap(new Vector2(360, 640));
		Assert.Equal(30, missions.currentActiveMissionToken.point);
		Assert.Equal("Mission complete! Claim your prize.", Text("Canvas/UpgradeUI/PanelMission/MissionContent/txt_des"));
		long gold = main.Database.gold;
		Press("Canvas/MainUI/btn_tabMission");
		Press("Canvas/UpgradeUI/PanelMission/MissionContent/btn_ambilHadiah");
		// Claiming pays 100 gold, draws another mission at 0 points and closes the upgrade panel.
		Assert.Equal(gold + 100, main.Database.gold);
		Assert.NotEqual(9, missions.currentActiveMissionToken.ID);
		Assert.Equal(0, missions.currentActiveMissionToken.point);
		Assert.False(Find<UIManager>().UpgradeUI.activeSelf);

		// the only mission left to draw is drawn again
		MissionToken only = missions.currentActiveMissionToken;
		// Only the current mission is left active, so the draw after claiming can pick nothing
		// else; addPoint(pointMax) completes it.
		foreach (GameObject m in missions.arrayMission) m.GetComponent<MissionToken>().isActive = m == only.gameObject;
		missions.addPoint(only.pointMax);
		Press("Canvas/MainUI/btn_tabMission");
		Press("Canvas/UpgradeUI/PanelMission/MissionContent/btn_ambilHadiah");
		Assert.Same(only, missions.currentActiveMissionToken);
		Assert.Equal(0, only.point);
	}

	[Fact]
	public void ProgressSurvivesQuittingAndStartingAgain() {
		StartReturningPlayer(2f);
		MainScript main = Find<MainScript>();
		main.addGold(5000);
		main.addStars(7);
		Find<UIManager>().toggleMusic();
		Press("Canvas/MainUI/btn_tabRoute");
		EngineHost.RunSeconds(0.2f);
		Press(buy(row(Find<UIManager>().panelUIRouteUpgrade, 1)));
		Press("Canvas/MainUI/btn_tabRoute");
		EngineHost.RunSeconds(0.2f);
		Press(buy(row(Find<UIManager>().panelUIRouteUpgrade, 0)));
		// The unlock is set directly and saved with saveDataIAP, so the restart must read it from
		// that save.
		main.mainCharArray[3].GetComponent<CharacterScript>().isUnlocked = true;
		main.Database.saveDataIAP();
		int mission = Find<MissionManager>().currentActiveMissionToken.ID;
		long gold = main.Database.gold;
		EngineHost.Quit();

		// Start loads the same data folder, and every value checked below must come back from it.
		Start();
		main = Find<MainScript>();
		Assert.Equal(gold, main.Database.gold);
		Assert.Equal(7, main.Database.stars);
		Assert.Equal(1, main.Database.arrayGOUpgRoute[1].GetComponent<UpgradeGOManager>().level);
		Assert.Equal(3, main.arrayPenonton.Count);
		Assert.True(Find<Camera>().GetComponent<AudioSource>().mute);
		Assert.Equal(mission, Find<MissionManager>().currentActiveMissionToken.ID);
		Assert.True(main.mainCharArray[3].GetComponent<CharacterScript>().isUnlocked);
		Assert.InRange(Find<MiniGameManager>().timerMiniGame1, 3590, 3599);

		// an upgrade step goes on from where it was
		Press("Canvas/MainUI/btn_tabRoute");
		EngineHost.RunSeconds(0.2f);
		GameObject terminal = row(Find<UIManager>().panelUIRouteUpgrade, 0);
		// The step bought on route row 0 before quitting still shows as (2/5), and the next buy
		// moves it to (3/5) and raises the fare.
		Assert.Equal("(2/5)", terminal.transform.FindChild("txt_lvl").GetComponent<Text>().text);
		int fare = main.Database.getGoldTotalTarif();
		Press(buy(terminal));
		Assert.Equal("(3/5)", terminal.transform.FindChild("txt_lvl").GetComponent<Text>().text);
		Assert.True(main.Database.getGoldTotalTarif() > fare);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	/// <summary>
	/// Optionally sets route 0's level directly and saves it, quits so the prefs file is written,
	/// moves NgamNonDataTime in that file back by the given minutes, and starts again; a negative
	/// value moves it forward.
	/// </summary>
	void startAway(double minutes, int routeLevel = 0) {
		StartReturningPlayer(2f);
		if (routeLevel > 0) {
			UpgradeGOManager route = Find<MainScript>().Database.arrayGOUpgRoute[0].GetComponent<UpgradeGOManager>();
			route.level = routeLevel;
			route.saveToDatabase();
		}
		EngineHost.Quit();
		string file = Path.Combine(data, "playerprefs.json");
		string prefs = File.ReadAllText(file);
		// The regex captures the saved time's digits and dots so the number can be replaced as
		// text.
		string saved = System.Text.RegularExpressions.Regex.Match(prefs, "\"NgamNonDataTime\":\"s:([0-9.]+)\"").Groups[1].Value;
		File.WriteAllText(file, prefs.Replace(saved, (double.Parse(saved) - minutes).ToString()));
		Start();
	}

	[Fact]
	public void OfflineEarningsAreAThirdOfTheRateForAtMostTwentyHours() {
		startAway(3000);
		MainScript main = Find<MainScript>();
		// 3000 minutes away are paid as 1200: the expected value is floor(1200 x 0.3 x rate), so
		// 100 gold per minute gives 36000.
		Assert.Equal((long)Math.Floor(1200.0 * (0.3f * main.Database.getGoldPerMinute())), main.goldWhileClosed);
		Assert.True(Shown("Canvas/PopupUI/UIPopupLoadGame"));
	}

	[Fact]
	public void OfflineEarningsPastTheIntRangeAreKept() {
		startAway(3000, 500000);
		MainScript main = Find<MainScript>();
		// Route level 500000 pushes the rate past 6,000,000 a minute, so 1200 x 0.3 x 6,000,000 =
		// 2,160,000,000, above int.MaxValue 2,147,483,647; goldWhileClosed must hold it as a long.
		Assert.True(main.Database.getGoldPerMinute() > 6000000);
		Assert.Equal((long)Math.Floor(1200.0 * (0.3f * main.Database.getGoldPerMinute())), main.goldWhileClosed);
		Assert.True(main.goldWhileClosed > int.MaxValue);
	}

	[Fact]
	public void AClockSetBackCostsAPenalty() {
		// Minus ten minutes puts the saved time after now, as if the clock were set back, so the
		// offline amount is negative and shown as a penalty.
		startAway(-10);
		MainScript main = Find<MainScript>();
		Assert.True(main.goldWhileClosed < 0);
		Assert.True(Shown("Canvas/PopupUI/UIPopupYes"));
		Assert.StartsWith("Your phone's clock was set back!\n\nPenalty: -", Text("Canvas/PopupUI/UIPopupYes/txt_content"));
	}

	[Fact]
	public void TheClockGoingBackWhilePlayingForcesTheGameToQuit() {
		StartReturningPlayer();
		UIManager ui = Find<UIManager>();
		// The private lastTickSaved is set an hour ahead through reflection, so during the 5 s run
		// the current time is behind it and the forced popup opens; its ok asks the host to quit.
		typeof(UIManager).GetField("lastTickSaved", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(ui, (double)DateTime.Now.AddHours(1).Ticks);
		EngineHost.RunSeconds(5f);
		Assert.True(Shown("Canvas/PopupUI/UIPopupYesForce"));
		Assert.Equal("Your phone's time went back. The game will close.", Text("Canvas/PopupUI/UIPopupYesForce/txt_content"));
		Press("Canvas/PopupUI/UIPopupYesForce/btn_ok");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void OptionTogglesMuteWhatTheyNameAndAreSaved() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		Press("Canvas/MainUI/btn_options");
		string option = "Canvas/PopupUI/UIPopupOption/";
		Press(option + "btn_music");
		Press(option + "btn_sound");
		Press(option + "btn_vfx");
		Assert.True(Find<Camera>().GetComponent<AudioSource>().mute);
		Assert.True(main.mainChar.GetComponent<AudioSource>().mute);
		Assert.False(main.GOVfx.activeSelf);
		int sounds = AudioSource.oneShots.Count;
		main.soundManager.makeButtonSound();
		// With sound off the button sound adds no one-shot; turning sound on again makes it add
		// one.
		Assert.Equal(sounds, AudioSource.oneShots.Count);
		// The three toggles are saved together in one string.
		Assert.Equal("1; 1; 0; 1", PlayerPrefs.GetString("NgamNonDataOption"));
		Press(option + "btn_sound");
		main.soundManager.makeButtonSound();
		Assert.Equal(sounds + 1, AudioSource.oneShots.Count);
	}

	[Fact]
	public void ChangingTheLanguageSwitchesTextsAndLocalizedParts() {
		StartReturningPlayer();
		MissionManager missions = Find<MissionManager>();
		GameObject sign = EngineHost.Find("MainScript/Sign");
		GameObject logo = EngineHost.Find("Canvas/MainUI/img_logo");
		MeshRenderer poster = EngineHost.Find("MainScript/Poster").GetComponent<MeshRenderer>();
		Assert.True(sign.transform.GetChild(1).gameObject.activeSelf);
		Assert.Equal("logoEN", logo.GetComponent<Image>().sprite.name);
		Assert.Equal("posterEN", poster.material.mainTexture.name);
		Assert.Equal("https://example.org/en", Find<LocalizeURL>().localizedURL);

		Press("Canvas/MainUI/btn_options");
		Press("Canvas/PopupUI/UIPopupOption/btn_language");
		Press("Canvas/PopupUI/UIPopupLanguage/btn_indonesia");
		Assert.Equal(0, PlayerPrefs.GetInt("NgamNonLangID"));
		// Choosing Indonesian sets NgamNonLangID to 0 and at once updates the mission name,
		// upgrade names, sign child, poster and comments, which include the server's line for that
		// language.
		Assert.Equal(LocalizationEditor.LEManager.GetLocString(missions.currentActiveMissionToken.NamaLocalizedID), Text("Canvas/UpgradeUI/PanelMission/MissionContent/txt_name"));
		Assert.Equal("Les Vocal", Find<MainScript>().Database.arrayGOUpgChar[0].GetComponent<UpgradeGOManager>().nama);
		Assert.True(sign.transform.GetChild(0).gameObject.activeSelf);
		Assert.False(sign.transform.GetChild(1).gameObject.activeSelf);
		Assert.Equal("posterID", poster.material.mainTexture.name);
		Assert.Contains(Find<MainScript>().arrayKomentarPenonton, c => c == "Kereeen, dari server!");
		// the logo and the link follow when they are shown again
		Find<UIManager>().MainUI.SetActive(false);
		Find<UIManager>().MainUI.SetActive(true);
		Assert.Equal("logoID", logo.GetComponent<Image>().sprite.name);
		Assert.Equal("https://example.org/id", Find<LocalizeURL>().localizedURL);
	}

	[Fact]
	public void TheCouponWordsForLanguagesSwitchIt() {
		StartReturningPlayer();
		coupon("indonesia");
		// The coupon words switch the loc set directly, to id and back to en-US, and the mission
		// name follows.
		Assert.Equal("id", LocalizationEditor.LEManager.CurrentLocSet);
		Assert.Equal("bahasa diset ke bahasa indonesia", Text("Canvas/PopupUI/UIPopupYes/txt_content"));
		Assert.Equal(LocalizationEditor.LEManager.GetLocString(Find<MissionManager>().currentActiveMissionToken.NamaLocalizedID), Text("Canvas/UpgradeUI/PanelMission/MissionContent/txt_name"));
		coupon("english");
		Assert.Equal("en-US", LocalizationEditor.LEManager.CurrentLocSet);
	}

	[Fact]
	public void ClearAllDataWipesEverythingAndAsksToQuit() {
		StartReturningPlayer();
		MainScript main = Find<MainScript>();
		main.addGold(5000);
		coupon("clearalldata");
		// The wipe zeroes gold, removes the key the returning-player setup wrote, closes the
		// coupon popup and opens the quit popup, whose ok asks the host to quit.
		Assert.Equal(0, main.Database.gold);
		Assert.False(PlayerPrefs.HasKey("NgamNonDataOpening"));
		Assert.True(Shown("Canvas/PopupUI/UIPopupQuit"));
		Assert.False(Shown("Canvas/PopupUI/UIPopupKupon"));
		Press("Canvas/PopupUI/UIPopupQuit/btn_ok");
		Assert.True(EngineHost.QuitRequested);
	}
}
