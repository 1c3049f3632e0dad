/*
 * On start, finds the saved quality name and turns on the toggle whose object name matches it.
 * When a new toggle is turned on, applies that name through Game.setQuality and saves it under the
 * same PlayerPrefs key.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUILMSettings : MonoBehaviour {

	public ToggleGroup toggleGroup;
	string settingsName;

	// Use this for initialization
	void Start () {
		settingsName = PlayerPrefs.GetString("quality", "Medium");
		foreach(Transform t in toggleGroup.transform) {
			Toggle toggle = t.GetComponent<Toggle>();
			if(settingsName == toggle.name) {
				toggle.isOn = true;
				toggleGroup.NotifyToggleOn(toggle);
				break;
			}
		}
	}
	
	public void onSettingChange(bool state){
		// Only the call with state true acts, so turning a toggle off does nothing here.
		if(state) {
			ClickSound.play();
			foreach (var toggle in toggleGroup.ActiveToggles()) {
				settingsName = toggle.name;
				Game.setQuality(settingsName);
				PlayerPrefs.SetString("quality", settingsName);
				PlayerPrefs.Save();
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
