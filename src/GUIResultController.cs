/*
 * Fills the battle result screen. init picks the resource icon by campaign type and the title by
 * status. It shows the base and premium reward columns and dims whichever one doesn't apply to
 * this player. It then fills the tank result widgets in order. onOk returns to the Hangar scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIResultController : MonoBehaviour {
	public Text statusLabel;
	public Text xpText;
	public Text wpxpText;
	public Text resText;
	public Text wpresText;
	public Image resImage;
	public Image wpresImage;
	public Text nameR;
	public Image xpImage;
	public Text wpnameR;
	public Image wpxpImage;

	public GUITankResultWidget[] tankResults;

	public void init(ResultsInfo resultsInfo){
		string path = string.Empty;
		// Types 1 to 5 choose an icon; any other type leaves only the folder path, which loads no
		// sprite.
		switch (resultsInfo.type) {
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
		resImage.sprite = wpresImage.sprite = Resources.Load<Sprite> (path);
		// Statuses 0, 1 and 2 set the draw, win and defeat titles; any other status leaves the
		// title as it was.
		switch (resultsInfo.status) {
		case 0:
			statusLabel.text =  Localization.instance.Get ("draw") ;
			statusLabel.color = Data.HexToColor ("FFFFFF");
			break;
		case 1:
			statusLabel.text =  Localization.instance.Get ("win") ;
			statusLabel.color = Data.HexToColor ("66BF4A");
			break;
		case 2:
			statusLabel.text = Localization.instance.Get ("defeat");
			statusLabel.color = Data.HexToColor ("CC1F1F");
			break;
		}
		// Premium is active while Time.time is below MainUser.premium.
		if (Time.time < MainUser.premium) {
			// With premium, the received amounts go in the premium column and half of them in the
			// dimmed base column; for example, 200 XP shows +200 and +100.
			resImage.color = nameR.color = xpText.color = xpImage.color = resText.color = new Color (1f, 1f, 1f, 0.3f);
			wpxpText.text = "+" + Data.priceToFormat (resultsInfo.xp);
			xpText.text =  "+" + Data.priceToFormat(resultsInfo.xp/2);
			wpresText.text = "+" + Data.priceToFormat(resultsInfo.money);
			resText.text = "+" + Data.priceToFormat(resultsInfo.money/2);
		} else {
			// Without premium, the premium column is dimmed and shows double; for example, 200 XP
			// shows +400 and +200.
			wpresImage.color = wpxpText.color = wpxpImage.color = wpresText.color = new Color (1f, 1f, 1f, 0.3f);
			// The premium name keeps its colour and only gets alpha 0.3, while the other dimmed
			// elements are set to white.
			Color wpnameColor = wpnameR.color;
			wpnameColor.a=0.3f;
			wpnameR.color = wpnameColor;
			wpxpText.text = "+" + Data.priceToFormat(resultsInfo.xp*2);
			xpText.text = "+" + Data.priceToFormat (resultsInfo.xp);
			wpresText.text = "+" + Data.priceToFormat(resultsInfo.money*2);
			resText.text = "+" + Data.priceToFormat(resultsInfo.money);
		}

		int i = 0;
		foreach (GUITankResultWidget tr in tankResults) {
			// Widgets beyond the number of tank results are hidden, so four widgets with two
			// results hide the last two.
			if(resultsInfo.resultTanks.Count>i){
				tr.init(resultsInfo.resultTanks[i]);
			}else{
				tr.gameObject.SetActive(false);
			}
			i++;
		}
	}

	public void onOk(){
		ClickSound.play ();
		Game.instance.loadingScreen (false);
		Application.LoadLevel ("Hangar");
	}
}
