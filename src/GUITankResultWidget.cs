/*
 * Fills one tank row of the result screen with the tank's level, its name, its icon and the XP it
 * earned.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUITankResultWidget : MonoBehaviour {
	public Image tankTexture;
	public Text tankLevel;
	public Text descriptionLabel;
	public Text xpLabel;
	public void init(ResultTank rtank){
		tankLevel.text = Data.getRomeLevel (rtank.infotank.level);
		InfoTank infTank = rtank.infotank;
		// Localized only for campaign 2 under Russian, as in the other tank widgets.
		descriptionLabel.text = infTank.campaign == 2 && Localization.instance.language == "Russian" ? Localization.instance.Get (infTank.name) : infTank.name;
		// The icon comes from a folder per campaign name and a file per tank name under
		// GUI/TanksIcons.
		string path = "GUI/TanksIcons/" + Data.getCampName (rtank.infotank.campaign) + "/" + rtank.infotank.name;

		tankTexture.sprite = Resources.Load<Sprite> (path);
		xpLabel.text = "+" + Data.priceToFormat (rtank.xp) + " XP";
	}
}
