/*
 * A dialog that offers first-level tanks for a campaign. Choosing one sends an add request to the
 * server.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
public class GUIDialogAddTank : MonoBehaviour {
	public Button grey;
	public Button green;
	public GUITPTankWidget[] widgets;

	private InfoTank infoTank;

	public void init(int campType){
		// Slot i-1 gets the first non-premium level-1 tank of type i from campType; a slot with no
		// match is left untouched.
		for(int i=1; i<=widgets.Length; i++){
			foreach(InfoTank inft in Data.instance.infoTanks){
				if(inft.campaign == campType && inft.level == 1 && !inft.isPremium && inft.type == i){
					widgets[i-1].init(inft);
					break;
				}
			}
		}
		// playSound is cleared on the first widget before its toggle is switched on to make the
		// default selection.
		widgets [0].playSound = false;
		widgets [0].GetComponent<Toggle> ().isOn = true;
	}

	public void onCheck(bool state){
		if(state){
			ClickSound.play ();
			foreach(Toggle t in GetComponent<ToggleGroup>().ActiveToggles()){
				// Takes the first active toggle; a ToggleGroup holds at most one.
				infoTank = t.gameObject.GetComponent<GUITPTankWidget>().infoTank;
				break;
			}
		}
	}

	public void add(){
		ClickSound.play ();
		// Sends server code 1 with the chosen tank's id.
		ServerAPI.mess255 (1, infoTank.id);
		close ();
	}

	public void close(){
		ClickSound.play ();
		Destroy (gameObject);
	}
}
