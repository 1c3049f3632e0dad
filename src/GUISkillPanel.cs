/*
 * The battle skill bar. updateSkill rebinds each skill toggle to its BattleSkill and sets whether
 * it can be used. It looks up the premium tank once and enables that toggle when the tank can be
 * used. onCheck passes the checked entry to Cells, and onBack clears the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUISkillPanel : MonoBehaviour {
	public Toggle[] widgets;
	public GUIBPremTankWidget tankWidget;
	public GameObject backButton;
	public Cells cells;
	public bool isPremTankIsUsed = false;
	private ToggleGroup groop;
	// Use this for initialization
	void Start () {
		groop = GetComponent<ToggleGroup> ();
	}
	
	public void updateSkill(){
		// The BattleController is taken from the object named Canvas.
		BattleController bc = GameObject.Find ("Canvas").GetComponent<BattleController> ();
		foreach (BattleSkill bs in bc.battleSkills) {
			// Skill type 1 maps to widget 0, so types must lie within the widget array.
			GUIBattleSkillWidget w = widgets [bs.infoSkill.type-1].GetComponent<GUIBattleSkillWidget>();
			// The first skill bound to a widget stays bound on later calls.
			if (w.bSkill == null) {
				w.bSkill = bs;
			}
			// A skill can be used only with charges left and not yet used.
			if(bs.count>0 && !bs.isUsed){
				w.activate(true);
			}else{
				w.activate(false);
			}
			w.levelL.text = Data.getRomeLevel(bs.infoSkill.level);
			w.countL.text = bs.count.ToString();
		}
		// The search runs only until the widget is initialised, because init marks it initialised
		// even when no premium tank is found.
		if(!tankWidget.isInited){
			InfoTank inft = null;
			foreach (Tank t in bc.mainCampaign.campaign.tanks) {
				// Takes the first premium tank of the campaign's own nation and marks it used if
				// it is already fighting.
				if(t.infoTank.isPremium && t.infoTank.campaign == bc.mainCampaign.campaign.type){
					inft = t.infoTank;
					foreach(BattleTank bt in bc.mainCampaign.battleTanks){
						if(bt.infoTank.id == inft.id){
							isPremTankIsUsed = true;
							break;
						}
					}
					break;
				}
			}
			tankWidget.init(inft);
		}
		// Disabled by default; enabled only when a premium tank exists, isn't used, and at least
		// one of the player's battle tanks is dead.
		tankWidget.activate (false);
		if (tankWidget.isInited && tankWidget.infoTank != null && !isPremTankIsUsed) {
			foreach (BattleTank bt in bc.mainCampaign.battleTanks) {
				if(bt.isDead){
					tankWidget.activate (true);
					break;
				}
			}
		}
	}

	public void onCheck(bool state){
		if(state){
			ClickSound.play ();
			foreach (Toggle t in groop.ActiveToggles()) {
				backButton.SetActive (true);
				GUIBattleSkillWidget w = t.gameObject.GetComponent<GUIBattleSkillWidget> ();
				GUIBPremTankWidget wt = t.gameObject.GetComponent<GUIBPremTankWidget> ();

				// Each toggle carries either a skill widget or the premium tank widget, which
				// decides the Cells call.
				if(w){
					cells.selectSkill(w.bSkill);
				}else if(wt){
					cells.selectPremTankSkill();
				}
			}	
		}
	}

	public void deactivate(){
		backButton.SetActive (false);
		gameObject.SetActive (false);
	}

	public void onButton(){
		ClickSound.play ();
	}

	public void onBack(){
		try{
			cells.selectSkill (null);
			backButton.SetActive (false);
			// A ToggleGroup won't let every toggle go off unless allowSwitchOff is set, so it is
			// allowed briefly and restored.
			groop.allowSwitchOff = true;
			foreach (Toggle t in widgets) {
				t.isOn = false;
			}
			groop.allowSwitchOff = false;
		}catch{}
	}
}
