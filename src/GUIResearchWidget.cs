/*
 * Tile for a tank not yet explored in the research tree. init shows its level, name, icon and cost
 * in the current campaign's resource. The texts are white when an explored tank lists it as parent
 * and grey otherwise. A click passes the tank to HangarControler.onExploreTank.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIResearchWidget : MonoBehaviour {
	public Image tankImage;
	public Text levelText;
	public Text nameText;
	public Image resImage;
	public Text countText;

	public InfoTank infoTank;

	public void init(InfoTank info){
		infoTank = info;

		levelText.text = Data.getRomeLevel(infoTank.level);
		nameText.text = infoTank.campaign == 2 && Localization.instance.language == "Russian" ? Localization.instance.Get(infoTank.name) : infoTank.name;
		string resourcePath = "GUI/TanksIcons/"+Data.getCampName(infoTank.campaign)+"/"+infoTank.name;
		tankImage.sprite = Resources.Load<Sprite>(resourcePath);

		bool canExplore = false;
		foreach(InfoTank e in MainUser.exploredTanks){
			// Researchable means this tank is next in an explored tank's line (its parent).
			if(infoTank.id == e.parent) canExplore = true;
		}
		// The cost is shown whether or not the tank can be explored; only the colour differs.
		countText.text = Data.priceToFormat(infoTank.cost);
		// The resource icon follows the current campaign type, not the tank's own campaign field.
		resImage.sprite = HangarControler.instance.resSprites[HangarControler.instance.currentCampaign.type];

		if(canExplore) {
			levelText.color = nameText.color = countText.color =  Color.white;
		} else {
			levelText.color = nameText.color = countText.color = Data.HexToColor("808080"); 
		}
	}

	public void onClick(){
		ClickSound.play();
		HangarControler.instance.onExploreTank(infoTank);
	}
}
