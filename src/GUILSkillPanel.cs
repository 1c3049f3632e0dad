/*
 * Shows one skill's count and power. When the skill has a parent entry, it also shows that next
 * level's values and a notice if the current campaign level is too low for it. The panel keeps its
 * own InfoSkill. On each campaign update it swaps in the campaign's skill of the same type, so an
 * upgrade appears here.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUILSkillPanel : MonoBehaviour {

	public Text nameText;										// название
	public Text powerLabelText;
	public Text countText;										// количество
	public Text powerText;										// характеристика значение

	public Text nextPowerLabelText;
	public Text nextCountText;									// количество
	public Text nextPowerText;									// характеристика значение
	public Text needNationLevel;									// на какой уровень кампании надо подняться, чтобы получить новый уровень скилла
	public GameObject nextLevel;

	public InfoSkill infoSkill;

	public void init(InfoSkill info) {
		infoSkill = info;
		// These are hidden first, so a panel reused for a skill with no next level stops showing
		// the previous skill's next level or notice.
		needNationLevel.gameObject.SetActive(false);
		nextLevel.SetActive(false);

		// Types other than 1 to 3 leave the name and labels unchanged.
		switch(infoSkill.type) {
		case 1:
			nameText.text = Localization.instance.Get("artillery");
			powerLabelText.text = nextPowerLabelText.text = Localization.instance.Get("enemyLevel");
			break;
		case 2:
			nameText.text = Localization.instance.Get("aviation");
			powerLabelText.text = nextPowerLabelText.text = Localization.instance.Get("damage");
			break;
		case 3:
			nameText.text = Localization.instance.Get("repair");
			powerLabelText.text = nextPowerLabelText.text = "HP";
			break;
		}
		countText.text = infoSkill.count.ToString();
		powerText.text = infoSkill.power.ToString();

		// A parent of 0 means there is no next level; otherwise parent is looked up in Data as the
		// next level's record.
		if(infoSkill.parent != 0) {
			nextLevel.SetActive(true);
			InfoSkill next = Data.instance.getInfoSkill(infoSkill.parent);
			nextCountText.text = next.count.ToString();
			nextPowerText.text = next.power.ToString();
			if(next.needLevel > HangarControler.instance.currentCampaign.level) {
				// Example: a needLevel of 10 replaces %1 in the localized text with 10.
				needNationLevel.text = Localization.instance.Get("needNationLevel").Replace("%1", next.needLevel.ToString());
				needNationLevel.gameObject.SetActive(true);
			}
		}
	}

	// Use this for initialization
	void Start () {
		Messages.instance.onUpdateCampaign += updateCampaign;
	}
	
	void OnDestroy() {
		Messages.instance.onUpdateCampaign -= updateCampaign;
	}

	/// <summary>
	/// If no campaign skill has a matching type, the stored skill is redrawn unchanged.
	/// </summary>
	public void updateCampaign(Campaign camp){
		foreach(Skill s in camp.skills){
			if(s.infoSkill.type == infoSkill.type){
				infoSkill = s.infoSkill;
				break;
			}
		}
		init(infoSkill);
	}
}
