// Stand-in for the Unity player loop: simulated frames (a fixed Time.deltaTime, so runs repeat),
// Awake/OnEnable/Start/FixedUpdate/Update/OnGUI/OnDisable/OnApplicationQuit found by name,
// coroutines, delayed Destroy, Instantiate of whole trees, the placeholder scenes of
// stubs/Scenes, and the log. Exceptions in the game's code are logged, as Unity does, and the
// frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	internal class LoadedScene {
		internal string name;
		internal List<GameObject> objects = new List<GameObject>();
		internal bool loaded;
	}

	internal static class Engine {
		internal static event Action Frame, Reset;
		internal static event Action<string> Logged;
		internal static string DataDir { get; private set; }
		internal static LoadedScene current;
		internal static int frameCount, errorCount;
		internal static readonly List<string> log = new List<string>();
		internal static Action<string> echo;
		internal static bool quitRequested;

		static List<GameObject> building;
		static readonly List<KeyValuePair<Object, float>> destroying = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<Action, int>> later = new List<KeyValuePair<Action, int>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static string pendingScene;
		static AsyncOperation pendingLoad;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		internal static void boot(string firstScene) {
			destroyScene();
			destroying.Clear(); later.Clear(); coroutines.Clear();
			pendingScene = null; pendingLoad = null; quitRequested = false;
			frameCount = 0; errorCount = 0; log.Clear();
			Time.time = 0f;
			Random.seed(0);
			string dir = Environment.GetEnvironmentVariable("GAME_DATA");
			if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
			Directory.CreateDirectory(dir);
			DataDir = dir;
			PlayerPrefs.load();
			Input.clear();
			Reset?.Invoke();
			loadScene(firstScene);
		}

		internal static void write(string line, bool error) {
			if (error) errorCount++;
			log.Add(line);
			echo?.Invoke(line);
			Logged?.Invoke(line);
		}

		internal static void Later(Action a) { later.Add(new KeyValuePair<Action, int>(a, frameCount + 1)); }

		// ---- life cycle ----

		internal static void created(GameObject go) {
			if (building != null) { building.Add(go); return; }
			if (current == null) return;
			adopt(go);
			sync(go);
		}

		// the object and its descendants become the current scene's
		static void adopt(GameObject root) {
			foreach (GameObject g in root.tree()) { g.scene = current; current.objects.Add(g); }
		}

		internal static void sync(GameObject go) {
			if (go.scene == null || go.scene != current || !current.loaded) return;
			foreach (GameObject g in go.tree().ToArray()) syncOne(g);
		}

		static void syncOne(GameObject g) {
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour mb) syncBehaviour(mb);
			if (!g.activeInHierarchy) coroutines.RemoveAll(co => co.owner.go == g);
		}

		internal static void syncBehaviour(MonoBehaviour mb) {
			GameObject g = mb.go;
			if (g == null || g.scene != current || !current.loaded || mb.destroyed) return;
			if (!mb.awoken && g.activeInHierarchy) { mb.awoken = true; call(mb, "Awake"); }
			bool want = mb.enabled && g.activeInHierarchy && !mb.destroyed && !g.destroyed;
			if (want == mb.live) return;
			mb.live = want;
			call(mb, want ? "OnEnable" : "OnDisable");
		}

		internal static void call(MonoBehaviour mb, string method) {
			MethodInfo m = find(mb.GetType(), method);
			if (m == null) return;
			try { m.Invoke(mb, null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
		}

		static MethodInfo find(Type t, string method) {
			string key = t.FullName + "." + method;
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type x = t; x != null && x != typeof(MonoBehaviour) && m == null; x = x.BaseType)
				m = x.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			methods[key] = m;
			return m;
		}

		// ---- objects ----

		internal static IEnumerable<Object> findObjects(Type type) {
			if (current == null) yield break;
			foreach (GameObject g in current.objects.ToArray()) {
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static GameObject instantiate(GameObject original) {
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = cloneTree(original, map);
			root.name = original.name + "(Clone)";
			root.transform.position = original.transform.position;
			foreach (object copy in map.Values)
				if (copy is Component c && !(c is Transform)) remap(c, map);
			if (current != null) {
				adopt(root);
				sync(root);
			}
			return root;
		}

		static GameObject cloneTree(GameObject src, Dictionary<object, object> map) {
			GameObject g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			g.active = src.activeSelf;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.copyFrom(src.transform);
			foreach (Component c in src.components)
				if (!(c is Transform)) { Component copy = c.cloneFor(g); g.components.Add(copy); map[c] = copy; }
			foreach (Transform child in src.transform.children) {
				GameObject cg = cloneTree(child.gameObject, map);
				cg.transform.parentTransform = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		// references inside the copied tree move to the copies; lists and events are the copy's own
		static void remap(Component c, Dictionary<object, object> map) {
			foreach (FieldInfo f in fieldsOf(c.GetType())) {
				object v = f.GetValue(c);
				if (v is Object o) { if (map.TryGetValue(o, out object m)) f.SetValue(c, m); }
				else if (v is Events.UnityEventBase ev) f.SetValue(c, ev.cloneFor(map));
				else if (v is Array a) {
					Array copy = (Array)a.Clone();
					for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is Object e && map.TryGetValue(e, out object me)) copy.SetValue(me, i);
					f.SetValue(c, copy);
				} else if (v is IList list && v.GetType().IsGenericType) {
					IList copy = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out object me) ? me : e);
					f.SetValue(c, copy);
				}
			}
		}

		static FieldInfo[] fieldsOf(Type t) {
			if (fields.TryGetValue(t, out FieldInfo[] fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type x = t; x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component); x = x.BaseType)
				list.AddRange(x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return fields[t] = list.ToArray();
		}

		internal static void destroyLater(Object obj, float t) {
			if (!ReferenceEquals(obj, null)) destroying.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		/// <summary>
		/// Destroying runs OnDisable on live behaviours but never calls OnDestroy, which Unity
		/// calls on each destroyed MonoBehaviour.
		/// </summary>
		static void destroyNow(Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject g) {
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				g.transform.parentTransform = null;
				foreach (GameObject x in g.tree().ToArray()) {
					foreach (Component c in x.components.ToArray()) {
						if (c is MonoBehaviour mb && mb.live) { mb.live = false; call(mb, "OnDisable"); }
						c.destroyed = true;
					}
					x.destroyed = true;
					if (x.scene != null) x.scene.objects.Remove(x);
				}
				coroutines.RemoveAll(co => co.owner.go.destroyed);
			} else if (obj is Component c) {
				if (c is Transform) return;
				if (c is MonoBehaviour mb && mb.live) { mb.live = false; call(mb, "OnDisable"); }
				c.go?.components.Remove(c);
				c.destroyed = true;
				coroutines.RemoveAll(co => co.owner == c);
			} else obj.destroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine) {
			var co = new Coroutine { routine = routine, owner = owner };
			step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void stopCoroutines(MonoBehaviour owner) {
			foreach (Coroutine co in coroutines.Where(co => co.owner == owner)) co.done = true;
			coroutines.RemoveAll(co => co.owner == owner);
		}

		static void step(Coroutine co) {
			try {
				if (!co.routine.MoveNext()) { co.done = true; return; }
				co.waitFor = co.routine.Current;
				co.stepFrame = frameCount;
				if (co.waitFor is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
			} catch (Exception e) {
				co.done = true;
				Debug.LogError(e.ToString());
			}
		}

		static bool ready(Coroutine co) {
			if (co.stepFrame >= frameCount) return false;
			switch (co.waitFor) {
				case WaitForSeconds _: return Time.time >= co.waitUntil;
				case WWW w: return w.isDone;
				case AsyncOperation a: return a.isDone;
				case Coroutine c: return c.done;
				default: return true;
			}
		}

		// ---- frames ----

		internal static void frame() {
			frameCount++;
			Time.time += Time.deltaTime;
			bool started = true;
			for (int pass = 0; started && pass < 10; pass++) {
				started = false;
				foreach (MonoBehaviour mb in behaviours())
					if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; started = true; call(mb, "Start"); }
			}
			// what is switched on or made after this point has not started, so it waits for the next frame
			MonoBehaviour[] all = behaviours().ToArray();
			// FixedUpdate runs exactly once per frame here, while Unity runs it zero or more times
			// per frame on its own fixed timestep. No LateUpdate pass follows Update, though Unity
			// runs one.
			each(all, "FixedUpdate");
			each(all, "Update");
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || !co.owner.alive || !co.owner.go.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if (ready(co)) { step(co); if (co.done) coroutines.Remove(co); }
			}
			Frame?.Invoke();
			foreach (var a in later.ToArray())
				if (a.Value <= frameCount) {
					later.Remove(a);
					try { a.Key(); } catch (Exception e) { Debug.LogError(e.ToString()); }
				}
			each(all, "OnGUI");
			foreach (var d in destroying.ToArray())
				if (d.Value <= Time.time + 1e-5f) { destroying.Remove(d); destroyNow(d.Key); }
			if (pendingLoad != null) {
				// Progress rises by a fixed 0.3 a check (0.3, 0.6, 0.9), and the scene loads at
				// the fourth end-of-frame check whatever it holds. In Unity, progress follows the
				// real loading.
				if (pendingLoad.progress < 0.9f) pendingLoad.progress = Math.Min(0.9f, pendingLoad.progress + 0.3f);
				else { AsyncOperation op = pendingLoad; pendingLoad = null; loadScene(op.sceneName); op.progress = 1f; op.isDone = true; }
			}
			if (pendingScene != null) { string n = pendingScene; pendingScene = null; loadScene(n); }
			Input.clear();
		}

		static IEnumerable<MonoBehaviour> behaviours() {
			if (current == null) yield break;
			foreach (GameObject g in current.objects.ToArray())
				if (!g.destroyed)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb) yield return mb;
		}

		static void each(MonoBehaviour[] all, string method) {
			foreach (MonoBehaviour mb in all)
				if (mb.live && mb.started && !mb.destroyed) call(mb, method);
		}

		internal static void quit() {
			foreach (MonoBehaviour mb in behaviours().ToArray())
				if (mb.live) call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		// ---- scenes ----

		internal static void requestScene(string name) { pendingScene = name; }

		internal static AsyncOperation requestSceneAsync(string name) {
			pendingLoad = new AsyncOperation { sceneName = name };
			return pendingLoad;
		}

		static void destroyScene() {
			if (current == null) return;
			// Objects of the old scene are only marked destroyed, with no OnDisable or OnDestroy,
			// though Unity calls both when a scene unloads.
			foreach (GameObject g in current.objects) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			coroutines.Clear();
			current = null;
		}

		static void loadScene(string name) {
			destroyScene();
			current = new LoadedScene { name = name };
			building = new List<GameObject>();
			try {
				if (!Placeholders.build(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded");
			} finally {
				List<GameObject> built = building;
				building = null;
				foreach (GameObject root in built)
					if (root.transform.parent == null && !root.isAsset) adopt(root);
				current.loaded = true;
			}
			Debug.Log("Loaded scene " + name);
			foreach (GameObject g in current.objects.ToArray()) if (!g.destroyed) syncOne(g);
		}
	}

	public static class Time {
		/// <summary>
		/// Unity measures deltaTime from the last frame's real duration. Here each frame adds
		/// exactly 1/60 s to Time.time, so 60 frames make one second.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get; internal set; }
	}

	public static class Debug {
		public static void Log(object message) { Engine.write(message == null ? "Null" : message.ToString(), false); }
		/// <summary>
		/// The "ERROR: " prefix belongs to this stub, and each call adds to EngineHost.ErrorCount.
		/// Unity keeps the text as given and marks the log type instead.
		/// </summary>
		public static void LogError(object message) { Engine.write("ERROR: " + message, true); }
	}

	public static class Application {
		/// <summary>
		/// The version and isEditor are fixed here. Unity reads the version from the player
		/// settings and reports isEditor as true inside the Editor.
		/// </summary>
		public static string version { get { return "1.0.0"; } }
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath { get { string p = Path.Combine(Engine.DataDir, "persistent"); Directory.CreateDirectory(p); return p; } }
		/// <summary>
		/// Only writes the URL to the log, while Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Only sets a flag that makes EngineHost.RunFrames stop, while Unity shuts the player
		/// down.
		/// </summary>
		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class Screen {
		/// <summary>
		/// Gives a fixed 720 by 1280 portrait screen, while Unity reports the actual display or
		/// window size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Caching {
		/// <summary>
		/// Deletes nothing and returns true, while Unity clears its asset bundle cache.
		/// </summary>
		public static bool CleanCache() { return true; }
	}

	public static class Random {
		/// <summary>
		/// The generator is reseeded with 0 on each boot, so every run draws the same numbers.
		/// Unity seeds its generator differently on each start.
		/// </summary>
		static System.Random rng = new System.Random(0);
		internal static void seed(int s) { rng = new System.Random(s); }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static int Range(int min, int max) { return min < max ? min + (int)(rng.NextDouble() * (max - min)) : min; }
	}

	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation {
		internal string sceneName;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Resources {
		public static T[] LoadAll<T>(string path) where T : Object { return Placeholders.load(path).OfType<T>().ToArray(); }
	}

	public class TextAsset : Object {
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	// PlayerPrefs kept in a file under the data folder, written by Save() and on quit.
	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file { get { return Path.Combine(Engine.DataDir, "playerprefs.json"); } }

		internal static void load() {
			values = File.Exists(file) ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
		}
		public static void Save() { File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(values)); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void SetInt(string key, int value) { values[key] = "i:" + value; }
		public static void SetString(string key, string value) { values[key] = "s:" + value; }
		public static int GetInt(string key) { return values.TryGetValue(key, out string v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : 0; }
		public static string GetString(string key) { return values.TryGetValue(key, out string v) && v.StartsWith("s:") ? v.Substring(2) : ""; }
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(string sceneName) { Engine.requestScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.requestSceneAsync(sceneName); }
	}
}
