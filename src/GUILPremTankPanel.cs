/*
 * Fills a stats panel from one tank record. The name goes through localization only for campaign 2
 * when the language is Russian; otherwise it is shown as stored. The type code is turned into a
 * key by Data.getTankType and then localized.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUILPremTankPanel : MonoBehaviour {

	public Text tankName;
	public Text tankType;
	public Text hpText;
	public Text damageText;
	public Text rangeText;
	public Text movesText;

	public InfoTank infoTank;

	public void init(InfoTank tank) {
		infoTank = tank;
		tankName.text = infoTank.campaign == 2 && Localization.instance.language == "Russian" ? Localization.instance.Get(infoTank.name) : infoTank.name;
		tankType.text = Localization.instance.Get(Data.getTankType(infoTank.type));
		hpText.text = infoTank.hp.ToString();
		damageText.text = infoTank.damage.ToString();
		rangeText.text = infoTank.range.ToString();
		movesText.text = infoTank.moves.ToString();
	}
}
