using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's commands: call Type.method [args], click Type.path, drag Type.path dx,
/// set Type.path value, wait seconds, show and quit. A path starts at the first active component of
/// the type on which it leads somewhere, and follows
/// fields, properties, child objects by name and [index] (of a list, or a transform's children).
/// </summary>
public static class Commands {
	const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

	public static void Run(string line) {
		string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.Length == 0 ? "" : w[0]) {
			case "": break;
			case "call": call(w[1], w.Length > 2 ? w[2].Split(' ') : new string[0]); break;
			case "click": click(resolve(w[1]), w[1]); break;
			case "drag": drag(resolve(w[1]), float.Parse(w[2], CultureInfo.InvariantCulture)); break;
			case "set": set(w[1], w.Length > 2 ? w[2] : ""); break;
			case "wait": Player.RunUntil(() => false, float.Parse(w[1], CultureInfo.InvariantCulture)); break;
			case "show": Player.Write(Show()); break;
			case "quit": Player.quit = true; break;
			default: Player.Write("unknown command: " + line); break;
			}
		} catch (Exception e) {
			Player.Write(line + ": " + (e.InnerException ?? e).Message);
		}
	}

	static Component find(string type) {
		return Player.components.First(c => c.GetType().Name == type && (!(c is Behaviour b) || b.enabled));
	}

	/// <summary>From the first active component of the type on which the whole path leads somewhere.</summary>
	static object resolve(string path) {
		string[] parts = path.Split('.');
		foreach (Component c in Player.components.Where(c => c.GetType().Name == parts[0])) {
			try {
				return parts.Skip(1).Aggregate((object)c, member);
			} catch (Exception) {
			}
		}
		throw new ArgumentException("nothing active at " + path);
	}

	static object member(object o, string part) {
		int i = part.IndexOf('[');
		string name = i < 0 ? part : part.Substring(0, i);
		object v = o.GetType().GetField(name, any)?.GetValue(o) ?? o.GetType().GetProperty(name, any)?.GetValue(o) ?? (o as GameObject ?? ((Component)o).gameObject).transform.Find(name).gameObject;
		if (i < 0) return v;
		int index = int.Parse(part.Substring(i + 1).TrimEnd(']'));
		return v is Transform t ? t.GetChild(index) : ((IList)v)[index];
	}

	static object convert(string s, Type t) {
		return t.IsEnum ? Enum.Parse(t, s) : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	static void call(string target, string[] args) {
		int dot = target.LastIndexOf('.');
		Component c = find(target.Substring(0, dot));
		MethodInfo m = c.GetType().GetMethods().First(x => x.Name == target.Substring(dot + 1) && x.GetParameters().Length == args.Length);
		m.Invoke(c, m.GetParameters().Select((p, i) => convert(args[i], p.ParameterType)).ToArray());
	}

	/// <summary>A click on a Button, or switching a Toggle on, as the player can: active and interactable.</summary>
	static void click(object target, string path) {
		GameObject g = gameObject(target);
		Selectable s = g.GetComponent<Toggle>() ?? (Selectable)g.GetComponent<Button>();
		if (!s || !s.isActiveAndEnabled || !s.interactable) {
			Player.Write("cannot click " + path);
		} else if (s is Toggle t) {
			t.isOn = true;
		} else {
			((Button)s).onClick.Invoke();
		}
	}

	/// <summary>A horizontal drag over the object, handed to its EventTrigger as the EventSystem does.</summary>
	static void drag(object target, float dx) {
		gameObject(target).GetComponent<EventTrigger>().OnDrag(new PointerEventData { delta = new Vector2(dx, 0) });
	}

	static GameObject gameObject(object target) {
		return target as GameObject ?? ((Component)target).gameObject;
	}

	static void set(string path, string value) {
		int dot = path.LastIndexOf('.');
		object o = resolve(path.Substring(0, dot));
		string name = path.Substring(dot + 1);
		FieldInfo f = o.GetType().GetField(name, any);
		if (f != null) f.SetValue(o, convert(value, f.FieldType));
		else o.GetType().GetProperty(name, any).SetValue(o, convert(value, o.GetType().GetProperty(name, any).PropertyType));
	}

	/// <summary>
	/// Every active object with something to see: its text, sprite or texture by name, a colour other
	/// than white, a partial fill, a toggle that is on, a control that is not interactable, a place
	/// other than 0,0, a turn;
	/// then the OnGUI labels.
	/// </summary>
	public static string Show() {
		StringBuilder sb = new StringBuilder();
		foreach (GameObject root in Player.roots) walk(root, root.name, sb);
		foreach (string label in Player.labels) sb.AppendLine("[label] " + label);
		return sb.ToString();
	}

	static void walk(GameObject g, string path, StringBuilder sb) {
		if (!g.activeInHierarchy) return;
		string line = "";
		Text text = g.GetComponent<Text>();
		if (text && text.enabled && text.text != "") line += " \"" + text.text + "\"" + color(text);
		InputField input = g.GetComponent<InputField>();
		if (input && input.text != "") line += " \"" + input.text + "\"";
		Image image = g.GetComponent<Image>();
		if (image && image.enabled && image.sprite) line += " [sprite " + image.sprite.name + "]" + color(image) + (image.fillAmount < 1 ? " [fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) + "]" : "");
		RawImage raw = g.GetComponent<RawImage>();
		if (raw && raw.texture) line += " [texture " + raw.texture.name + "]";
		Toggle toggle = g.GetComponent<Toggle>();
		if (toggle && toggle.isOn) line += " [on]";
		Selectable selectable = g.GetComponent<Selectable>();
		if (selectable && !selectable.interactable) line += " [not interactable]";
		Vector2 at = ((RectTransform)g.transform).anchoredPosition;
		if (at.x != 0 || at.y != 0) line += " [at " + at.x + "," + at.y + "]";
		if (g.transform.eulerAngles.z != 0) line += " [turned " + g.transform.eulerAngles.z.ToString(CultureInfo.InvariantCulture) + "]";
		if (line != "") sb.AppendLine(path + line);
		foreach (Transform child in g.transform) walk(child.gameObject, path + "/" + child.name, sb);
	}

	static string color(Graphic g) {
		Color c = g.color;
		if (c.Equals(Color.white)) return "";
		string hex = string.Concat(new[] {c.r, c.g, c.b}.Concat(c.a < 1 ? new[] {c.a} : new float[0]).Select(v => ((int)Math.Round(v * 255)).ToString("X2")));
		return " {" + hex + "}";
	}
}
