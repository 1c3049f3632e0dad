using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Helpers that build what a saved Unity scene or prefab would hold: objects, their components and
/// the inspector's references. A component's unset references are filled with fresh child objects
/// named after the field (an image with the blank art of that name); arrays, prefabs, shared
/// references and event wiring are set by hand.
/// </summary>
static class Build {
	/// <summary>Components that a filled field's object needs beside the field's own type.</summary>
	static Dictionary<Type, Type[]> needs = new Dictionary<Type, Type[]> {
		[typeof(GUIProgress)] = new[] {typeof(Scrollbar)},
		[typeof(GUILMSecondary)] = new[] {typeof(Image)},
		[typeof(GUISkillPanel)] = new[] {typeof(ToggleGroup)},
	};

	public static GameObject Obj(string name, Transform parent = null, bool active = true) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.SetActive(active);
		return g;
	}

	/// <summary>T added to an object, set up by hand, then its unset references filled.</summary>
	public static T Add<T>(GameObject g, Action<T> setup = null, params string[] unset) where T : Component {
		return (T)add(g, typeof(T), c => setup?.Invoke((T)c), unset);
	}

	public static T Make<T>(string name, Transform parent, Action<T> setup = null) where T : Component {
		return Add(Obj(name, parent), setup);
	}

	static Component add(GameObject g, Type type, Action<Component> setup, string[] unset) {
		Component c = g.AddComponent(type);
		foreach (Type t in needs.GetValueOrDefault(type, Type.EmptyTypes)) g.AddComponent(t);
		setup?.Invoke(c);
		if (type.Assembly != typeof(Game).Assembly) return c;
		foreach (FieldInfo f in type.GetFields()) {
			Type t = f.FieldType;
			if (f.GetValue(c) != null || f.IsStatic || Array.IndexOf(unset, f.Name) >= 0) continue;
			if (t == typeof(Sprite)) f.SetValue(c, Resources.Load<Sprite>("GUI/" + f.Name));
			else if (t == typeof(GameObject)) f.SetValue(c, Obj(f.Name, c.transform));
			else if (t == typeof(Transform)) f.SetValue(c, Obj(f.Name, c.transform).transform);
			else if (t == typeof(Image)) f.SetValue(c, Img(f.Name, c.transform, "GUI/" + f.Name));
			else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(c, add(Obj(f.Name, c.transform), t, null, new string[0]));
		}
		return c;
	}

	/// <summary>A text that shows the localisation key's text.</summary>
	public static Text Label(string key, Transform parent) {
		return Make<Text>(key, parent, t => t.gameObject.AddComponent<GUILocalize>().KEY = key);
	}

	public static Button Btn(string name, Transform parent, UnityAction click, string key = null) {
		Button b = Make<Button>(name, parent);
		if (click != null) b.onClick.AddListener(click);
		if (key != null) Label(key, b.transform);
		return b;
	}

	public static Toggle Tgl(string name, Transform parent, ToggleGroup group, params UnityAction<bool>[] changed) {
		Toggle t = Make<Toggle>(name, parent);
		t.group = group;
		foreach (UnityAction<bool> a in changed) t.onValueChanged.AddListener(a);
		return t;
	}

	/// <summary>A handler without an argument on a toggle: it runs on switching on, once a switch.</summary>
	public static UnityAction<bool> OnSwitchOn(UnityAction click) {
		return on => { if (on) click(); };
	}

	/// <summary>A toggle with T on it; the method of T that click names runs on switching on.</summary>
	public static T Tgl<T>(string name, Transform parent, ToggleGroup group, Func<T, UnityAction> click, Action<T> setup = null, params UnityAction<bool>[] changed) where T : Component {
		Toggle t = Tgl(name, parent, group, changed);
		T c = Add(t.gameObject, setup);
		t.onValueChanged.AddListener(OnSwitchOn(click(c)));
		return c;
	}

	/// <summary>A button with T on it, its click wired to the method of T that click names.</summary>
	public static T Btn<T>(string name, Transform parent, Func<T, UnityAction> click, Action<T> setup = null) where T : Component {
		Button b = Btn(name, parent, null);
		T c = Add(b.gameObject, setup);
		b.onClick.AddListener(click(c));
		return c;
	}

	public static GameObject Hidden(GameObject g) {
		g.SetActive(false);
		return g;
	}

	public static Image Img(string name, Transform parent, string sprite) {
		return Make<Image>(name, parent, i => i.sprite = Resources.Load<Sprite>(sprite));
	}

	public static void Prefab(string path, Func<GameObject> build) {
		Player.RegisterPrefab(path, build);
	}

	public static GameObject Load(string path) {
		return (GameObject)Resources.Load(path);
	}
}
