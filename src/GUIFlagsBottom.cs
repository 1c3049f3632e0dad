/*
 * Campaign flag toggles: Start checks the flag of the current campaign, and turning a flag on
 * switches the hangar to its campaign.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIFlagsBottom : MonoBehaviour {
	public Toggle[] toggles;
	// Use this for initialization
	void Start () {
		toggles [MainUser.selectedCampNum].isOn = true;
	}

	public void setActive(bool state){
		try{
			if(state){
				foreach (Toggle t in GetComponent<ToggleGroup>().ActiveToggles()) {
					int nat = t.gameObject.GetComponent<GUIFlagCheck>().nation;
					// nation is 1-based and selectedCampNum is 0-based, so nation 3 selects
					// campaign 2, and selection only happens on a change.
					if(MainUser.selectedCampNum != nat-1){
						HangarControler.instance.selectCampaign(nat-1);
					}
					break;
				}	
			}
		}catch{
		}
	}
	
	public void onClick(){
		ClickSound.play ();
	}
}
