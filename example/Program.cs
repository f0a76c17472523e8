// The start: does Unity's part for the game and no more. It starts the game's server stand-in on
// 127.0.0.1 and points GAME_SERVER at it, loads the first scene, runs frames, and turns the commands
// read from standard input, one a line, into input (see README). It prints the game's log.
using System;
using System.Linq;
using UnityEngine;

static class Program {
	static void Main() {
		Environment.SetEnvironmentVariable("GAME_SERVER", GameServer.Start());
		EngineHost.Echo = Console.WriteLine;
		EngineHost.Start();
		EngineHost.RunSeconds(1f);
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			if (!run(words)) Console.WriteLine("? " + line.Trim());
		}
		EngineHost.Quit();
		GameServer.Stop();
	}

	static bool run(string[] w) {
		string rest = w.Length > 1 ? string.Join(" ", w.Skip(1)) : null;
		switch (w[0]) {
			case "frames": EngineHost.RunFrames(int.Parse(w[1])); return true;
			case "wait": EngineHost.RunSeconds(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); return true;
			case "tap":
				if (rest == null) { EngineHost.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f)); return true; }
				GameObject target = EngineHost.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == rest);
				if (target == null) return false;
				EngineHost.TapWorld(target.transform.position);
				return true;
			case "shake": for (int i = 0; i < (rest == null ? 1 : int.Parse(rest)); i++) EngineHost.Shake(); return true;
			case "swipe": EngineHost.Swipe(rest == null ? 2 : int.Parse(rest)); return true;
			case "escape": EngineHost.PressKey(KeyCode.Escape); return true;
			case "click": return EngineHost.Click(rest) && step();
			case "type": return w.Length > 2 && EngineHost.Type(w[1], w[2]);
			case "texts": foreach (string t in EngineHost.VisibleTexts()) Console.WriteLine("  " + t); return true;
			case "scene": Console.WriteLine("  " + EngineHost.SceneName); return true;
			case "quit": Application.Quit(); return true;
		}
		return false;
	}

	// a click is followed by the frame it happened in
	static bool step() { EngineHost.RunFrames(1); return true; }
}
