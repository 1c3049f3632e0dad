/*
 * Runs a secondary menu with two panels, settings and community, that share one background image.
 * Each panel's handler either closes everything through hideAll and then opens its own panel, or,
 * on a second press, closes that panel. Each flag records whether its panel is shown. Two more
 * handlers open external community pages.
 */
using UnityEngine;


public class GUILMSecondary : MonoBehaviour {

	public GameObject settings;
	public GameObject community;
	bool isSettings = false;
	bool isCommunity = false;
	UnityEngine.UI.Image bgImage;

	// Use this for initialization
	void Start () {
		// Start must run before any handler, because every handler uses bgImage.
		bgImage = GetComponent<UnityEngine.UI.Image>();
	}

	public void onSettings() {
		ClickSound.play();
		if(!isSettings) {
			hideAll();
			bgImage.enabled = true;
			settings.SetActive(true);
		} else {
			bgImage.enabled = false;
			settings.SetActive(false);
		}
		isSettings = !isSettings;
	}

	public void onCommunity() {
		ClickSound.play();
		if(!isCommunity) {
			hideAll();
			bgImage.enabled = true;
			community.SetActive(true);
		} else {
			bgImage.enabled = false;
			community.SetActive(false);
		}
		isCommunity = !isCommunity;
	}

	public void hideAll() {
		bgImage.enabled = false;
		isSettings = false;
		isCommunity = false;
		settings.SetActive(false);
		community.SetActive(false);
	}

	public void onFbCommunity() {
		ClickSound.play();
		Application.OpenURL("https://www.facebook.com/example-game-page");
	}

	public void onVkCommunity() {
		ClickSound.play();
		Application.OpenURL("http://vk.com/example_game_page");
	}
}
