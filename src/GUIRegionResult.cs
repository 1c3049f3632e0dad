/*
 * Shows a region battle outcome: init finds the region by id and shows the win text with its
 * reward and resource icon, or the defeat text; onOk returns to the Hangar scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIRegionResult : MonoBehaviour {
	public Text statusLabel;
	public Image resImage;
	public Text moneyLabel;
	public GameObject go;

	public void init(int status, int regionId){
		CampRegion region = null;
		foreach (CampRegion r in Data.instance.campRegions) {
			if(r.id == regionId){
				region = r;
				break;
			}
		}
		// An unknown region id returns with the view unchanged.
		if (region == null) {
			return;
		}
		if (status == 1) {
			go.SetActive(true);
			// %1 in the localized text is replaced by the region name.
			statusLabel.text = Localization.instance.Get ("winRegion").Replace ("%1", region.name);
			statusLabel.color = Data.HexToColor ("519F33");
			string path = string.Empty;
			int realType = 0;
			// A reward type of 0 means the campaign's own resource, so campaign index 2 gives type
			// 3 and the USA icon; any other reward type leaves 0 and the gold icon.
			if (region.rewardType[MainUser.selectedCampNum] == 0){
				realType = MainUser.selectedCampNum+1;
			}
			// Reward and type are both indexed by the selected campaign.
			moneyLabel.text = "+" + Data.priceToFormat(region.reward[MainUser.selectedCampNum]);
			switch (realType) {
			case 0:
				path = "GoldIcon";
				break;
			case 1:
				path = "ReichIcon";
				break;
			case 2:
				path = "USSRIcon";
				break;
			case 3:
				path = "USAIcon";
				break;
			case 4:
				path = "FranceIcon";
				break;
			case 5:
				path = "UKIcon";
				break;
			}
			path = "GUI/ResIcons/" + path;
			resImage.sprite = Resources.Load<Sprite> (path);
		} else {
			go.SetActive(false);
			statusLabel.text = Localization.instance.Get ("defeatRegion");
			statusLabel.color = Data.HexToColor ("E13636");
		}
	}

	public void onOk(){
		ClickSound.play ();
		// Calls loadingScreen(false) before loading the Hangar scene.
		Game.instance.loadingScreen (false);
		Application.LoadLevel ("Hangar");
	}
}
