// Stand-in for Unity UI, UnityEvents and the EventSystem: Text, Image, Button, InputField and
// ContentSizeFitter keep what the game sets, so a screen can be read back from them. A click is the
// host invoking a Button's onClick. There is no graphic raycaster: RaycastAll hits no UI, so a
// touch always reaches the world.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	// Persistent listeners are the calls a scene wires (a target object, a method name, an argument):
	// RemoveAllListeners leaves them, and Instantiate points them at the copies. Runtime listeners
	// are not copied.
	public abstract class UnityEventBase {
		internal List<KeyValuePair<Object, KeyValuePair<string, object>>> persistent = new List<KeyValuePair<Object, KeyValuePair<string, object>>>();

		internal void AddPersistentListener(Object target, string method, object argument = null) {
			persistent.Add(new KeyValuePair<Object, KeyValuePair<string, object>>(target, new KeyValuePair<string, object>(method, argument)));
		}

		internal UnityEventBase cloneFor(Dictionary<object, object> map) {
			UnityEventBase copy = (UnityEventBase)System.Activator.CreateInstance(GetType());
			foreach (var p in persistent)
				copy.persistent.Add(new KeyValuePair<Object, KeyValuePair<string, object>>(map.TryGetValue(p.Key, out object t) ? (Object)t : p.Key, p.Value));
			return copy;
		}

		protected void invokePersistent() {
			foreach (var p in persistent.ToArray()) {
				object[] args = p.Value.Value == null ? new object[0] : new[] { p.Value.Value };
				p.Key.GetType().GetMethod(p.Value.Key, System.Array.ConvertAll(args, a => a.GetType())).Invoke(p.Key, args);
			}
		}
	}

	public class UnityEvent : UnityEventBase {
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() {
			invokePersistent();
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic {
		public string text { get; set; } = "";
	}

	public class Image : Graphic {
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public class Selectable : Behaviour {
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();
	}

	// the typed text also shows in textComponent, as in Unity
	public class InputField : Selectable {
		string value = "";
		public Text textComponent;
		public string text { get { return value; } set { this.value = value; if (textComponent != null) textComponent.text = value; } }
	}

	public class ContentSizeFitter : Behaviour { }
}

namespace UnityEngine.EventSystems {
	public struct RaycastResult { }

	public class PointerEventData {
		public Vector2 position { get; set; }
		public PointerEventData(EventSystem eventSystem) { }
	}

	public class EventSystem {
		public static EventSystem current { get; } = new EventSystem();
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
	}
}
