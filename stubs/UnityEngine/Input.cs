// Stand-in for Unity's input, camera and physics: input is set by the host for one frame (a tap is
// a touch that also counts as the mouse button, as Unity reports it on a phone); the camera maps
// world x and y to the screen (50 pixels a unit, the world origin at the screen's centre); a
// raycast finds the nearest enabled box collider under a screen point, whatever the distance.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch {
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input {
		internal static List<Touch> touchList = new List<Touch>();
		internal static bool mouseDown;
		internal static Vector3 mouse;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static Vector3 accel;

		internal static void clear() { touchList.Clear(); mouseDown = false; keys.Clear(); accel = Vector3.zero; }

		public static Vector3 mousePosition { get { return mouse; } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static Vector3 acceleration { get { return accel; } }
	}

	public class Camera : Behaviour {
		internal const float pixelsPerUnit = 50f;

		public static Camera main {
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
		}
		internal static Vector2 worldToScreen(Vector3 p) { return new Vector2(p.x * pixelsPerUnit + Screen.width / 2f, p.y * pixelsPerUnit + Screen.height / 2f); }
		public Ray ScreenPointToRay(Vector3 pos) {
			return new Ray(new Vector3((pos.x - Screen.width / 2f) / pixelsPerUnit, (pos.y - Screen.height / 2f) / pixelsPerUnit, -1000f), new Vector3(0f, 0f, 1f));
		}
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector2 s = worldToScreen(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, p.z - transform.position.z);
		}
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public static class LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Clickable Objects" };
		public static int GetMask(params string[] layerNames) {
			int mask = 0;
			foreach (string n in layerNames) { int i = System.Array.IndexOf(names, n); if (i >= 0) mask |= 1 << i; }
			return mask;
		}
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			BoxCollider best = null;
			foreach (BoxCollider b in Object.FindObjectsOfType<BoxCollider>()) {
				if (!b.enabled || (layerMask & (1 << b.gameObject.layer)) == 0) continue;
				Vector3 c = b.transform.position + Vector3.Scale(b.center, b.transform.lossyScale);
				Vector3 half = Vector3.Scale(b.size, b.transform.lossyScale) / 2f;
				if (System.Math.Abs(ray.origin.x - c.x) > System.Math.Abs(half.x) || System.Math.Abs(ray.origin.y - c.y) > System.Math.Abs(half.y)) continue;
				if (best == null || c.z < best.transform.position.z) best = b;
			}
			if (best == null) return false;
			hitInfo.collider = best;
			return true;
		}
	}
}
