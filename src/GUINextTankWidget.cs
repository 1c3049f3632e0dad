/*
 * Shows a single tank card. It fills in the level text, the name (localized only for campaign 2
 * under Russian) and an icon loaded from Resources by campaign and tank name. A "not explored"
 * label is hidden when the tank's id appears in MainUser.exploredTanks.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUINextTankWidget : MonoBehaviour
{
	public Image tankImage;
	public Text levelText;
	public Text nameText;
	public GameObject notExploredText;
	public InfoTank infotank;

	public void init(InfoTank it){
		infotank = it;
		levelText.text = Data.getRomeLevel (infotank.level);
		nameText.text = infotank.campaign == 2 && Localization.instance.language == "Russian"?Localization.instance.Get (infotank.name):infotank.name;
		string spriteName = "GUI/TanksIcons/" + Data.getCampName (infotank.campaign) + "/" + infotank.name;
		tankImage.sprite = Resources.Load<Sprite> (spriteName);

		notExploredText.SetActive (true);
		foreach (InfoTank t in MainUser.exploredTanks) {
			if (infotank.id == t.id) {
				notExploredText.SetActive (false);
				break;
			}
		}
	}
}
