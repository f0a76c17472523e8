// Stand-in for the Unity engine's object model: Object (with Unity's null rule for destroyed
// objects), GameObject, Component, Behaviour, MonoBehaviour, Transform and RectTransform.
// Every GameObject carries a RectTransform, so UI and world objects share one kind of transform;
// world positions compose parents' positions and scales (rotations are kept per object).
// The InChildren lookups also see inactive children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool alive { get { return !destroyed; } }

		static bool isNull(Object o) { return ReferenceEquals(o, null) || !o.alive; }

		public static bool operator ==(Object a, Object b) {
			bool an = isNull(a), bn = isNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !isNull(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && isNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		internal Object shallowCopy() { return (Object)MemberwiseClone(); }

		public static T Instantiate<T>(T original) where T : Object {
			// Only a GameObject can be copied here: a component passed in fails this cast with
			// InvalidCastException. Unity copies the component's whole GameObject and returns the
			// copied component.
			return (T)(Object)Engine.instantiate((GameObject)(Object)original);
		}
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.destroyLater(obj, t); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return Engine.findObjects(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.findObjects(typeof(T)).Cast<T>().ToArray(); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal LoadedScene scene;
		internal bool isAsset;
		internal bool active = true;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register) {
			this.name = name;
			transform = new RectTransform();
			attach(transform);
			if (register) Engine.created(this);
		}

		internal void attach(Component c) {
			c.go = this;
			components.Add(c);
		}

		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			Engine.sync(this);
		}

		public T AddComponent<T>() where T : Component {
			T c = (T)Activator.CreateInstance(typeof(T));
			attach(c);
			Engine.sync(this);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return tree().SelectMany(g => g.components.OfType<T>()).ToArray(); }

		// this object and its descendants, depth first
		internal IEnumerable<GameObject> tree() {
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject g in child.gameObject.tree()) yield return g;
		}
	}

	public class Component : Object {
		internal GameObject go;

		internal override bool alive { get { return !destroyed && !ReferenceEquals(go, null) && !go.destroyed; } }
		public override string name { get { return go == null ? base.name : go.name; } set { if (go != null) go.name = value; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public string tag { get { return go.tag; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

		// a copy of this component for Instantiate; components with inner state copy it here
		internal virtual Component cloneFor(GameObject owner) {
			Component c = (Component)shallowCopy();
			c.go = owner;
			return c;
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb) Engine.syncBehaviour(mb);
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && alive && go.activeInHierarchy; } }
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waitFor;
		internal float waitUntil;
		internal int stepFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.startCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.stopCoroutines(this); }
		public static void print(object message) { Debug.Log(message); }

		internal override Component cloneFor(GameObject owner) {
			MonoBehaviour c = (MonoBehaviour)base.cloneFor(owner);
			c.awoken = c.live = c.started = false;
			return c;
		}
	}

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPos, localEuler, localScl = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string n) { return children.FirstOrDefault(c => c.name == n); }
		public void SetSiblingIndex(int index) {
			// A root object keeps its place here. Unity reorders root objects within their scene.
			if (parentTransform == null) return;
			List<Transform> list = parentTransform.children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public void SetParent(Transform p) {
			Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			position = pos;
			localScl = p == null ? scale : divide(scale, p.lossyScale);
			eulerAngles = euler;
			Engine.sync(go);
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return wrap(localEuler); } set { localEuler = wrap(value); } }
		internal Vector3 lossyScale { get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }

		public Vector3 position {
			// The parent's rotation is never applied to the local offset here, unlike Unity, where
			// a turned parent also turns its children's positions.
			get { return parentTransform == null ? localPos : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPos); }
			set { localPos = parentTransform == null ? value : divide(value - parentTransform.position, parentTransform.lossyScale); }
		}
		public Vector3 eulerAngles {
			// World angles are the parent's angles plus the local ones, axis by axis. Unity
			// composes the two rotations as quaternions, which agrees with this only for turns
			// about one shared axis.
			get { return parentTransform == null ? wrap(localEuler) : wrap(parentTransform.eulerAngles + localEuler); }
			set { localEuler = wrap(parentTransform == null ? value : value - parentTransform.eulerAngles); }
		}
		public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.euler; } }

		static float wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
		static Vector3 wrap(Vector3 v) { return new Vector3(wrap(v.x), wrap(v.y), wrap(v.z)); }
		static float divide(float a, float b) { return b == 0 ? 0 : a / b; }
		static Vector3 divide(Vector3 a, Vector3 b) { return new Vector3(divide(a.x, b.x), divide(a.y, b.y), divide(a.z, b.z)); }

		internal void copyFrom(Transform src) {
			localPos = src.localPos;
			localEuler = src.localEuler;
			localScl = src.localScl;
			if (this is RectTransform r && src is RectTransform s) { r.pivot = s.pivot; r.sizeDelta = s.sizeDelta; r.anchorMin = s.anchorMin; r.anchorMax = s.anchorMax; }
		}
	}

	public class RectTransform : Transform {
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
	}
}
