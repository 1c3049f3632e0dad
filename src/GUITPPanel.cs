/*
 * Shows the selected tank's localized name and type, hp and damage raised 10% per upgrade level,
 * range, moves, and a card for the next tank. The onExploreTank message reruns setTank with the
 * stored tank so that card's explored state is refreshed. onNextTank asks HangarControler to
 * explore that next tank.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUITPPanel : MonoBehaviour
{
	private Tank tank;
	public Text tankName;
	public Text tankType;
	public Text hpText;
	public Text damageText;
	public Text rangeText;
	public Text movesText;

	public GameObject nextTankText;
	public GUINextTankWidget nextTankWidget;

	void Start () {
		Messages.instance.onExploreTank += updateCampaign;
	}

	void OnDestroy () {
		Messages.instance.onExploreTank -= updateCampaign;
	}

	public void updateCampaign () {
		setTank (tank);
	}

	public void setTank(Tank t){
		tank = t;
		tankName.text = tank.infoTank.campaign == 2 && Localization.instance.language == "Russian" ? Localization.instance.Get (tank.infoTank.name) : tank.infoTank.name;
		tankType.text = Localization.instance.Get (Data.getTankType(t.infoTank.type));
		string temp = string.Empty;
		if (tank.hpLevel > 0) {
			temp = "+" + tank.hpLevel * 10 + "%";
		}
		// With base hp 200 and hpLevel 3, the text shows "+30%" and 260; fractions are truncated
		// by the int cast, and at level 0 the color tag is empty.
		hpText.text = "<color=#61FD30>" + temp + "</color>  " + (int)(tank.infoTank.hp * (1 + 0.1f * tank.hpLevel));

		temp = string.Empty;
		if (tank.damageLevel > 0) {
			temp = "+" + tank.damageLevel * 10 + "%";
		}

		damageText.text = "<color=#61FD30>" + temp + "</color>  " + (int)(tank.infoTank.damage * (1 + 0.1f * tank.damageLevel));
		rangeText.text = tank.infoTank.range.ToString();
		movesText.text = tank.infoTank.moves.ToString();

		// The next tank is looked up by the parent id, so premium tanks and tanks with parent 0
		// show no next-tank card.
		if (tank.infoTank.parent != 0 && !tank.infoTank.isPremium) {
			nextTankText.gameObject.SetActive (true);
			nextTankWidget.gameObject.SetActive(true);
			nextTankWidget.init(Data.instance.getInfoTank(tank.infoTank.parent));
		} else {
			nextTankText.gameObject.SetActive (false);
			nextTankWidget.gameObject.SetActive(false);
		}
	}

	public void onNextTank(){
		HangarControler.instance.onExploreTank (Data.instance.getInfoTank(tank.infoTank.parent));
	}
}
