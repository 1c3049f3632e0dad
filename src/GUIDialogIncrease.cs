/*
 * Dialog that shows a tank and the tank named by its parent id. It lets the player send an
 * increase request only when the tank's xp equals the tank info's xp and that parent tank is among
 * the explored tanks. Otherwise it shows the percentage of xp still missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIDialogIncrease : MonoBehaviour {
	public Text notEnogh;
	public Button increaseButton;
	public GUITPTankWidget tankWidget;
	public GUINextTankWidget nextTankWidget;
	public Tank tank;
	
	public void init(Tank t){
		tank = t;
		tankWidget.init(tank);
		nextTankWidget.init(Data.instance.getInfoTank(tank.infoTank.parent));
		bool isExplored = false;
		foreach(InfoTank it in MainUser.exploredTanks) {
			if(tank.infoTank.parent == it.id){
				isExplored = true;
				break;
			}
		}
		// The button starts disabled and is enabled only in the full-xp branch when the parent is
		// explored.
		increaseButton.interactable = false;
		if(tank.xp != tank.infoTank.xp) {
			notEnogh.gameObject.SetActive(true);
			// The missing share is a percentage truncated to two decimals: xp 250 of 1000 gives
			// 2500 after the cast, then 25, so "75%" is shown.
			float result = 100f - (((int)((float)tank.xp / (float)tank.infoTank.xp * 100f * 100f))/100f);
			notEnogh.text = Localization.instance.Get("notEnoughXP").Replace("%1",result.ToString()+"%");
		} else {
			notEnogh.gameObject.SetActive(false);
			if(isExplored){
				increaseButton.interactable = true;
			}
		}
	}
	
	public void onCancel(){
		ClickSound.play();
		Destroy(gameObject);
	}

	public void onIncrease(){
		ClickSound.play();
		ServerAPI.mess255(11,tank.id);
		// onCancel plays the click sound a second time and destroys the dialog.
		onCancel();
	}
}
