// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and the pointer data and
// EventTrigger of UnityEngine.EventSystems: the controls the project uses, with Unity's rules for
// Toggle and ToggleGroup. Nothing is drawn; the host reads the controls' state and passes drags.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A listener that throws is logged and the others still run, as Unity's console shows it.</summary>
	public class UnityEventBase<A> {
		List<A> listeners = new List<A>();

		public void AddListener(A call) { listeners.Add(call); }

		protected void invoke(Action<A> call) {
			foreach (A a in listeners.ToList()) {
				try {
					call(a);
				} catch (Exception e) {
					Debug.LogException(e);
				}
			}
		}
	}

	public class UnityEvent : UnityEventBase<UnityAction> {
		public void Invoke() { invoke(a => a()); }
	}

	public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>> {
		public void Invoke(T0 arg0) { invoke(a => a(arg0)); }
	}
}

namespace UnityEngine.EventSystems {
	public class BaseEventData {}

	public class PointerEventData : BaseEventData {
		public Vector2 delta;
	}

	public enum EventTriggerType { Drag }

	/// <summary>Hands the pointer events it receives to the entries wired for them.</summary>
	public class EventTrigger : MonoBehaviour {
		public class TriggerEvent : UnityEvent<BaseEventData> {}

		public class Entry {
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		public virtual void OnDrag(PointerEventData eventData) {
			foreach (Entry e in triggers) if (e.eventID == EventTriggerType.Drag) e.callback.Invoke(eventData);
		}
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class RawImage : Graphic {
		public Texture2D texture;
	}

	public class Selectable : Behaviour {
		public bool interactable = true;
	}

	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent();
	}

	public class Scrollbar : Selectable {
		public float size;
	}

	public class InputField : Selectable {
		string _text = "";
		public UnityEvent<string> onValueChanged = new UnityEvent<string>();

		/// <summary>Setting a different text fires onValueChanged.</summary>
		public string text {
			get { return _text; }
			set {
				if (_text == value) return;
				_text = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Toggle : Selectable {
		bool _isOn;
		ToggleGroup _group;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		public ToggleGroup group {
			get { return _group; }
			set {
				if (_group != null) _group.toggles.Remove(this);
				_group = value;
				if (value == null) return;
				value.toggles.Add(this);
				if (_isOn && isActiveAndEnabled) value.NotifyToggleOn(this);
			}
		}

		/// <summary>Fires onValueChanged on a change; in an active group the last toggle on stays on unless allowSwitchOff.</summary>
		public bool isOn {
			get { return _isOn; }
			set {
				if (_isOn == value) return;
				_isOn = value;
				if (_group != null && _group.isActiveAndEnabled && isActiveAndEnabled && (_isOn || !_group.AnyTogglesOn() && !_group.allowSwitchOff)) {
					_isOn = true;
					_group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(_isOn);
			}
		}
	}

	public class ToggleGroup : Behaviour {
		internal List<Toggle> toggles = new List<Toggle>();
		public bool allowSwitchOff;

		public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn).ToList(); }

		internal bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }

		/// <summary>Turns every other toggle of the group off.</summary>
		public void NotifyToggleOn(Toggle toggle) {
			foreach (Toggle t in toggles.ToList()) if (t != toggle) t.isOn = false;
		}
	}
}
