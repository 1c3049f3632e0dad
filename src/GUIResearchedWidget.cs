/*
 * Tile for an explored tank: it shows level, name and icon with no cost, and a click passes the
 * tank to HangarControler.onExploreTank like the unexplored tile.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIResearchedWidget : MonoBehaviour {
	public Image tankImage;
	public Text levelText;
	public Text nameText;

	public InfoTank infoTank;
	
	public void init(InfoTank info){
		infoTank = info;
		
		levelText.text = Data.getRomeLevel(infoTank.level);
		// Only campaign 2 names are localized, and only in Russian.
		nameText.text = infoTank.campaign == 2 && Localization.instance.language == "Russian" ? Localization.instance.Get(infoTank.name) : infoTank.name;
		string resourcePath = "GUI/TanksIcons/"+Data.getCampName(infoTank.campaign)+"/"+infoTank.name;
		tankImage.sprite = Resources.Load<Sprite>(resourcePath);
	}
	
	public void onClick(){
		ClickSound.play();
		HangarControler.instance.onExploreTank(infoTank);
	}
}
