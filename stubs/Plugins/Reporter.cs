// Stand-in for the Reporter plug-in (Unity Logs Viewer): collects every log line and draws the collected lines.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour {
	List<string> lines = new List<string>();

	// The lines drawn by the last OnGUIDraw.
	internal List<string> drawnLines = new List<string>();

	void OnEnable() {
		Engine.Logged += Collect;
	}

	void OnDisable() {
		Engine.Logged -= Collect;
	}

	void Collect(string line) {
		lines.Add(line);
	}

	public void OnGUIDraw() {
		drawnLines = new List<string>(lines);
	}
}
