/*
 * Shows one premium tank as a toggle: init fills its level, its name and its icon, and activate
 * switches interactivity, with a mask shown while the toggle is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIBPremTankWidget : MonoBehaviour {
	public Text levelL;
	public Text nameL;
	public Image tankTexture;
	public GameObject mask;
	private bool isActive = true;
	public InfoTank infoTank;
	public bool isInited = false;
	public GameObject go;

	public void init (InfoTank info) {
		infoTank = info;
		// A null tank still counts as initialised, so callers run their lookup only once, but it
		// leaves the widget's contents unchanged.
		isInited = true;
		if (info != null) {
			go.SetActive(true);
			levelL.text = Data.getRomeLevel(infoTank.level);
			// The name goes through localization only for campaign 2 under Russian; any other tank
			// shows its raw name.
			nameL.text = infoTank.campaign == 2 && Localization.instance.language == "Russian" ? Localization.instance.Get(infoTank.name) : infoTank.name;
			string path = "GUI/TanksIcons/" + Data.getCampName(infoTank.campaign) + "/" + infoTank.name;
			tankTexture.sprite = Resources.Load<Sprite>(path);
		}
	}

	public void activate(bool active){
		GetComponent<Toggle> ().interactable = active;
		mask.SetActive (!active);
	}
}
