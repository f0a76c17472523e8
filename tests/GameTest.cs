// Test fixture: each test plays the game from its first scene, as the example does, in a fresh data
// folder, with the game's server stand-in running (tests that need no server unset GAME_SERVER).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable {
	static readonly string server = GameServer.Start();
	protected readonly string data = Directory.CreateTempSubdirectory("game-data-").FullName;

	protected GameTest() {
		Environment.SetEnvironmentVariable("GAME_DATA", data);
		Environment.SetEnvironmentVariable("GAME_SERVER", server);
		Environment.SetEnvironmentVariable("GAME_PLAYER", null);
	}

	public void Dispose() { Directory.Delete(data, true); }

	protected static void Start(float seconds = 1f) {
		EngineHost.Start();
		EngineHost.RunSeconds(seconds);
	}

	// a player who has been through the opening and the tutorial, in English
	protected void StartReturningPlayer(float seconds = 1f, string extraPrefs = "") {
		File.WriteAllText(Path.Combine(data, "playerprefs.json"), "{\"NgamNonDataOpening\":\"s:2\",\"NgamNonLangID\":\"i:1\"" + extraPrefs + "}");
		Start(seconds);
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	protected static bool Shown(string path) { GameObject g = EngineHost.Find(path); return g != null && g.activeInHierarchy; }
	protected static string Text(string path) { return EngineHost.Find(path).GetComponent<UnityEngine.UI.Text>().text; }
	protected static IEnumerable<string> LogSince(int from) { return EngineHost.Log.Skip(from); }

	// clicks a shown button, as EngineHost.Click does for a path, then runs that frame
	protected static void Press(GameObject button) { Assert.True(EngineHost.Click(button)); EngineHost.RunFrames(1); }
	protected static void Press(string path) { Assert.True(EngineHost.Click(path)); EngineHost.RunFrames(1); }

	// a word typed into the coupon popup, opened from the options
	protected static void coupon(string word) {
		Press("Canvas/MainUI/btn_options");
		Press("Canvas/PopupUI/UIPopupOption/btn_kupon");
		Assert.True(EngineHost.Type("Canvas/PopupUI/UIPopupKupon/InputField", word));
		Press("Canvas/PopupUI/UIPopupKupon/btn_ok");
	}
}
