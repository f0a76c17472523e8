/*
 * Drives the game through its two launch paths and checks the scene, the UI and the saved
 * preferences after each. The first test starts fresh, picks English in the opening scene's
 * language popup and follows the start button into MainScene. There the tutorial's first step and
 * an English mission name must show. The second test starts a returning player, adds gold and
 * quits. It then rewinds the saved time in playerprefs.json so the next launch passes through
 * LoadingScene and reports offline earnings in the load-game popup.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest {
	[Fact]
	public void NewPlayerChoosesEnglishInTheOpeningAndGetsTheTutorial() {
		Start();
		Assert.Equal("scn_opening", EngineHost.SceneName);
		Assert.True(Shown("Canvas/PopupLanguageAwal"));
		// Layer 0 of the driver model's Animator must be playing a clip named Opening; indexing
		// [0] throws if no clip is playing.
		Assert.Equal("Opening", EngineHost.Find("PakSupir/Model").GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name);

		Assert.True(EngineHost.Click("Canvas/PopupLanguageAwal/btn_english"));
		// Two frames let the language click take effect before the popup and scene are checked.
		EngineHost.RunFrames(2);
		Assert.Equal("scn_opening", EngineHost.SceneName);
		Assert.False(Shown("Canvas/PopupLanguageAwal"));
		Assert.True(EngineHost.Click("Canvas/Opening/btn_start"));
		EngineHost.RunSeconds(1f);

		Assert.Equal("MainScene", EngineHost.SceneName);
		TutorialScript tutorial = Find<TutorialScript>();
		Assert.True(tutorial.gameObject.activeInHierarchy);
		Assert.Equal(1, tutorial.tutorialStep);
		Assert.True(Shown("Canvas/Tutorial/Tut01"));
		Assert.Equal("2", PlayerPrefs.GetString("NgamNonDataOpening"));
		// texts in English: the mission shown in the mission panel
		MissionToken mission = Find<MissionManager>().currentActiveMissionToken;
		Assert.Equal("en-US", LocalizationEditor.LEManager.CurrentLocSet);
		// The expected name comes from the localization lookup of the mission's ID, so the check
		// holds whatever the English wording is.
		Assert.Equal(LocalizationEditor.LEManager.GetLocString(mission.NamaLocalizedID), Text("Canvas/UpgradeUI/PanelMission/MissionContent/txt_name"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ReturningPlayerGoesStraightToTheMainSceneWithSavedGoldAndOfflineEarnings() {
		StartReturningPlayer(2f);
		Assert.Equal("MainScene", EngineHost.SceneName);
		// The 1000 added here is the floor that the gold after the restart must reach on top of
		// the offline earnings.
		Find<MainScript>().addGold(1000);
		// Read before quitting, so the restart's increment of one can be checked further down.
		int rewardDay = PlayerPrefs.GetInt("NgamNonDataDailyLongRewardCollected");
		EngineHost.Quit();

		// ten minutes pass before the game starts again
		string prefs = File.ReadAllText(Path.Combine(data, "playerprefs.json"));
		// Captures the number after "s:" in the NgamNonDataTime entry; for "s:500.5" the group is
		// "500.5", and the next line writes 490.5 in its place.
		string saved = System.Text.RegularExpressions.Regex.Match(prefs, "\"NgamNonDataTime\":\"s:([0-9.]+)\"").Groups[1].Value;
		File.WriteAllText(Path.Combine(data, "playerprefs.json"), prefs.Replace(saved, (double.Parse(saved) - 10).ToString()));
		EngineHost.Start();
		EngineHost.RunFrames(3);
		Assert.Equal("LoadingScene", EngineHost.SceneName);
		EngineHost.RunSeconds(1f);

		Assert.Equal("MainScene", EngineHost.SceneName);
		DatabaseScript database = Find<DatabaseScript>();
		long offline = Find<MainScript>().goldWhileClosed;
		Assert.True(offline > 0);
		// At least rather than equal, since gold can keep growing during the second of loading.
		Assert.True(database.gold >= 1000 + offline);
		Assert.True(Shown("Canvas/PopupUI/UIPopupLoadGame"));
		Assert.Contains(database.formatNumber(offline), Text("Canvas/PopupUI/UIPopupLoadGame/txt_content"));
		// functionAfterLoaded ran: today's daily reward is set and the version was checked
		Assert.Equal(rewardDay + 1, PlayerPrefs.GetInt("NgamNonDataDailyLongRewardCollected"));
		Assert.True(Shown("Canvas/MainUI/btn_dailyRewards/icon_new"));
		Assert.Contains(EngineHost.Log, l => l.StartsWith("Server= 1.0.0"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
