// The host's part of the engine stand-in (Unity itself has no such calls): start the game at its
// first scene, run frames, give input, click buttons, read the screen back, and quit. Used by
// example/ and tests/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine {
	public static class EngineHost {
		public const string FirstScene = "LoadingScene";

		public static void Start(string firstScene = FirstScene) { Engine.boot(firstScene); }
		public static void RunFrames(int frames) { for (int i = 0; i < frames && !Engine.quitRequested; i++) Engine.frame(); }
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Round(seconds / Time.deltaTime)); }
		public static void Quit() { Engine.quit(); }
		public static bool QuitRequested { get { return Engine.quitRequested; } }
		public static string SceneName { get { return Engine.current == null ? null : Engine.current.name; } }
		public static IReadOnlyList<string> Log { get { return Engine.log; } }
		public static int ErrorCount { get { return Engine.errorCount; } }
		public static Action<string> Echo { set { Engine.echo = value; } }

		// a touch at a screen point, which is also the mouse button, for one frame
		public static void Tap(Vector2 screenPoint) {
			Input.touchList.Add(new Touch { position = screenPoint, phase = TouchPhase.Began });
			Input.mouseDown = true;
			Input.mouse = screenPoint;
			Engine.frame();
		}

		public static void TapWorld(Vector3 worldPoint) { Tap(Camera.worldToScreen(worldPoint)); }

		// an acceleration spike for one frame, then a frame at rest
		public static void Shake() {
			Input.accel = new Vector3(3f, 0f, 0f);
			Engine.frame();
			Engine.frame();
		}

		// one finger rubbed right and left across the screen's centre, a stroke a frame
		public static void Swipe(int strokes) {
			Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
			Input.touchList.Add(new Touch { position = centre, phase = TouchPhase.Began });
			Engine.frame();
			for (int i = 0; i < strokes; i++) {
				Input.touchList.Add(new Touch { position = centre + new Vector2(i % 2 == 0 ? 100f : -100f, 0f), phase = TouchPhase.Moved });
				Engine.frame();
			}
		}

		public static void PressKey(KeyCode key) {
			Input.keys.Add(key);
			Engine.frame();
		}

		public static IEnumerable<GameObject> Objects { get { return Engine.current == null ? Enumerable.Empty<GameObject>() : Engine.current.objects.ToArray(); } }

		// a scene object by its path of names from a root, e.g. "Canvas/PopupUI/UIPopupYes/btn_ok"
		public static GameObject Find(string path) {
			string[] names = path.Split('/');
			Transform t = Objects.Where(g => g.transform.parent == null && g.name == names[0]).Select(g => g.transform).FirstOrDefault();
			for (int i = 1; i < names.Length && t != null; i++) t = t.FindChild(names[i]);
			return t == null ? null : t.gameObject;
		}

		public static string PathOf(GameObject g) {
			string path = g.name;
			for (Transform t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
			return path;
		}

		// a click on a Button that is shown, enabled and interactable
		public static bool Click(string path) { return Click(Find(path)); }
		public static bool Click(GameObject g) {
			Button b = g == null ? null : g.GetComponent<Button>();
			if (b == null || !b.isActiveAndEnabled || !b.interactable) return false;
			try { b.onClick.Invoke(); } catch (Exception e) { Debug.LogError((e is TargetInvocationException t ? t.InnerException : e).ToString()); }
			return true;
		}

		// types into an InputField, or the Text that stands for one
		public static bool Type(string path, string text) {
			GameObject g = Find(path);
			if (g == null) return false;
			if (g.GetComponent<InputField>() != null) g.GetComponent<InputField>().text = text;
			else if (g.GetComponent<Text>() != null) g.GetComponent<Text>().text = text;
			else return false;
			return true;
		}

		// every shown, non-empty Text with its path
		public static IEnumerable<string> VisibleTexts() {
			return Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Text>())
				.Where(t => t.enabled && !string.IsNullOrEmpty(t.text)).Select(t => PathOf(t.gameObject) + ": " + t.text);
		}
	}
}
