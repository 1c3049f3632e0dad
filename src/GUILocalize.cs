/*
 * Keeps a Text label in the current language: Start subscribes to language changes and, if a key
 * is set, fills the label at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUILocalize : MonoBehaviour {
	public string KEY;

	private Text text;

	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
		Localization.instance.onUpdateLanguage += onUpdateLanguage;
		if (text!=null && !string.IsNullOrEmpty(KEY)) {
			onUpdateLanguage();
		}
	}
	
	public void onUpdateLanguage(){
		if (text != null) {
			// Rereads KEY on every language switch.
			text.text = Localization.instance.Get(KEY);
		}
	}
	void OnDestroy(){
		// Unsubscribes so later language switches don't reach a destroyed label.
		Localization.instance.onUpdateLanguage -= onUpdateLanguage;
	}
}
