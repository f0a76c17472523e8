// Stand-in for the game's Unity scenes and prefabs: each scene the game loads is built as plain
// GameObjects, holding only the objects that the scripts reach (public fields, names they look up,
// Resources paths), the game's components on them with plain Inspector values, and blank art
// (a blank Texture, Sprite, AudioClip or Material named after the field that holds it). Buttons
// that a scene would wire to the game's methods get those calls as listeners.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine {
	internal static partial class Placeholders {
		static readonly Dictionary<string, GameObject[]> prefabs = new Dictionary<string, GameObject[]>();

		static Placeholders() { Engine.Reset += () => prefabs.Clear(); }

		internal static bool build(string name) {
			switch (name) {
				case "LoadingScene": loadingScene(); return true;
				case "scn_opening": openingScene(); return true;
				case "MainScene": mainScene(); return true;
			}
			return false;
		}

		// Resources.LoadAll: the same prefabs on every call
		internal static GameObject[] load(string path) {
			if (!prefabs.TryGetValue(path, out GameObject[] list)) prefabs[path] = list = resourcePrefabs(path);
			return list;
		}

		static void loadingScene() {
			GameObject canvas = go("Canvas");
			GameObject loading = go("Loading", canvas);
			LoadingScene script = add<LoadingScene>(loading);
			add<SceneLoader>(loading);
			script.loadingBar = add<Image>(go("img_loadingBar", loading));
			script.textVer = text("txt_ver", loading);
		}

		static void openingScene() {
			GameObject canvas = go("Canvas");
			OpeningScene opening = add<OpeningScene>(go("Opening", canvas));
			GameObject popup = opening.popupLanguageAwal = go("PopupLanguageAwal", canvas, false);
			PopupLanguageAwal language = add<PopupLanguageAwal>(popup);
			text("txt_content", popup, "Pilih bahasa / Choose your language");
			button("btn_indonesia", popup, language, "changeLanguage", "indonesia", "Bahasa Indonesia");
			button("btn_english", popup, language, "changeLanguage", "english", "English");
			button("btn_start", opening.gameObject, opening, "finishOpening", null, "Start");
			GameObject driver = go("PakSupir");
			add<Animator>(go("Model", driver));
			add<SupirScriptTutorial>(driver);
		}

		// ---- building blocks ----

		static GameObject go(string name, GameObject parent = null, bool active = true) {
			bool asset = parent != null && rootOf(parent).isAsset;
			GameObject g = new GameObject(name, !asset);
			if (parent != null) {
				g.transform.SetParent(parent.transform);
				g.transform.localPosition = Vector3.zero;
				g.transform.localScale = Vector3.one;
			}
			g.active = active;
			return g;
		}

		static GameObject prefab(string name) { return new GameObject(name, false) { isAsset = true }; }

		static GameObject rootOf(GameObject g) {
			Transform t = g.transform;
			while (t.parent != null) t = t.parent;
			return t.gameObject;
		}

		static GameObject at(GameObject g, float x, float y, float z) { g.transform.localPosition = new Vector3(x, y, z); return g; }

		static T add<T>(GameObject g) where T : Component {
			T c = g.AddComponent<T>();
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.GetValue(c) == null && f.DeclaringType.Namespace == null) {
					if (f.FieldType == typeof(Texture)) f.SetValue(c, new Texture(f.Name));
					else if (f.FieldType == typeof(Sprite)) f.SetValue(c, new Sprite(f.Name));
					else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip(f.Name));
					else if (f.FieldType == typeof(Material)) f.SetValue(c, new Material(f.Name));
				}
			return c;
		}

		static Text text(string name, GameObject parent, string value = "", bool active = true) {
			Text t = add<Text>(go(name, parent, active));
			t.text = value;
			return t;
		}

		// a button, wired as a scene wires it: a call of the target's method, with its argument
		static Button button(string name, GameObject parent, Object target = null, string method = null, object argument = null, string label = "") {
			GameObject g = go(name, parent);
			add<Image>(g);
			Button b = add<Button>(g);
			text("Text", g, label);
			if (target != null) b.onClick.AddPersistentListener(target, method, argument);
			return b;
		}

		static GameObject withNew(GameObject g, bool shown = false) { go("icon_new", g, shown); return g; }

		static List<AudioClip> clips(string name, int count) {
			var list = new List<AudioClip>();
			for (int i = 0; i < count; i++) list.Add(new AudioClip(name + i));
			return list;
		}

		// a part of a model whose look the game switches: a renderer, and a child for each level
		static GameObject part(string name, GameObject parent, int levels) {
			GameObject g = go(name, parent);
			add<MeshRenderer>(g);
			for (int i = 0; i < levels; i++) go(name + "Lv" + (i + 1), g);
			return g;
		}

		static TextAsset textAsset(string resource) {
			using (var s = typeof(Placeholders).Assembly.GetManifestResourceStream(resource))
			using (var r = new System.IO.StreamReader(s))
				return new TextAsset(r.ReadToEnd()) { name = resource };
		}
	}
}
