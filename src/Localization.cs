using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts by key in the player's language, English or Russian as the system language gives, from the
/// table in Resources (key, English and Russian, tab separated).
/// </summary>
public class Localization : MonoBehaviour {
	public static Localization instance;

	public delegate void updateLanguage();
	public event updateLanguage onUpdateLanguage;

	Dictionary<string, string[]> table = new Dictionary<string, string[]>();
	string _language;

	public string language {
		get { return _language; }
		set {
			_language = value;
			if (onUpdateLanguage != null) onUpdateLanguage();
		}
	}

	void Awake() {
		instance = this;
		foreach (string line in Resources.Load<TextAsset>("Localization").text.Split('\n')) {
			string[] columns = line.TrimEnd('\r').Split('\t');
			if (columns.Length == 3) table[columns[0]] = columns;
		}
		language = Application.systemLanguage == SystemLanguage.Russian ? "Russian" : "English";
	}

	/// <summary>
	/// A key missing from the table shows as itself.
	/// </summary>
	public string Get(string key) {
		string[] columns;
		if (!table.TryGetValue(key, out columns)) return key;
		return columns[language == "Russian" ? 2 : 1];
	}
}
