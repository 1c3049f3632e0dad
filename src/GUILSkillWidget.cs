/*
 * Shows a skill's level text from Data.getRomeLevel. On each campaign update it replaces its
 * stored skill with the campaign's skill of the same type and redraws, so the level follows
 * upgrades.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUILSkillWidget : MonoBehaviour {

	public InfoSkill infoSkill;

	public Text levelText;

	public void init(InfoSkill s) {
		infoSkill = s;
		levelText.text = Data.getRomeLevel(infoSkill.level);
	}
	 
	// Use this for initialization
	void Start () {
		Messages.instance.onUpdateCampaign += updateCampaign;
	}

	void OnDestroy() {
		Messages.instance.onUpdateCampaign -= updateCampaign;
	}

	public void updateCampaign(Campaign camp){
		foreach(Skill s in camp.skills){
			if(s.infoSkill.type == infoSkill.type){
				infoSkill = s.infoSkill;
				break;
			}
		}
		init(infoSkill);
	}

	public void onClick(){ClickSound.play();}
}
