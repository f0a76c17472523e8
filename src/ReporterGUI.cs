/*
 * Forwards each OnGUI pass to the Reporter component on the same GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ReporterGUI : MonoBehaviour {
	Reporter reporter;

	public ReporterGUI() {}

	void Awake() {
		reporter = gameObject.GetComponent<Reporter>();
	}

	void OnGUI() {
		reporter.OnGUIDraw();
	}
}
