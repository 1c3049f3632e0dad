// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour): only the members the project calls, behaving as Unity does for them. A destroyed
// object compares equal to null and is false in a condition, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return dead(a) && dead(b) || (object)a == b && !dead(a); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !dead(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Marks the object destroyed at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if (obj) Player.toDestroy.Add(obj);
		}

		/// <summary>A template from Resources.Load is built afresh; anything else cannot be copied here.</summary>
		public static T Instantiate<T>(T original) where T : Object {
			GameObject template = original as GameObject;
			if (template == null || template.builder == null) throw new NotSupportedException("only prefab templates can be instantiated: " + original.name);
			return template.builder() as T;
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component c ? c.gameObject : (GameObject)target;
			go.transform.root.gameObject.kept = true;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal Func<GameObject> builder;
		internal bool kept;
		bool active = true;

		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			Player.objects.Add(this);
			transform = AddComponent<RectTransform>();
		}

		/// <summary>A prefab template: kept out of the scene, it builds a fresh copy on Instantiate.</summary>
		internal GameObject(string name, Func<GameObject> builder) {
			this.name = name;
			this.builder = builder;
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			active = value;
			if (activeInHierarchy) foreach (GameObject g in transform.tree()) g.awake();
		}

		internal void awake() {
			if (activeInHierarchy) foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.awake();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy) b.awake();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public static GameObject Find(string name) {
			return Player.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag) {
			return Player.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component, IEnumerable {
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public Transform parent {
			get { return _parent; }
			set {
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				if (gameObject.activeInHierarchy) foreach (GameObject g in tree()) g.awake();
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public Vector3 position { get { return _parent == null ? localPosition : _parent.position + localPosition; } }
		public Transform GetChild(int index) { return children[index]; }

		public void Rotate(float x, float y, float z) {
			eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
		}

		/// <summary>A child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal IEnumerable<GameObject> tree() {
			yield return gameObject;
			foreach (Transform c in children.ToList()) foreach (GameObject g in c.tree()) yield return g;
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;

		public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
	}

	public class Behaviour : Component {
		public bool enabled = true;

		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal void awake() {
			if (awoken) return;
			awoken = true;
			Player.send(this, "Awake");
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine(routine);
			coroutines.Add(c);
			c.step();
			return c;
		}
	}

	public class Coroutine {
		IEnumerator routine;
		internal bool done;

		internal Coroutine(IEnumerator routine) { this.routine = routine; }

		/// <summary>Runs to the next yield once what it waits for is ready.</summary>
		internal void step() {
			object wait = routine.Current;
			if (done || wait is WWW w && !w.isDone) return;
			try {
				done = !routine.MoveNext();
			} catch (Exception e) {
				done = true;
				Debug.LogException(e);
			}
		}
	}
}
