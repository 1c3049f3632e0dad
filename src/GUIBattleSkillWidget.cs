/*
 * Holds one battle skill's labels, and activate disables its toggle and shows the mask when the
 * skill can't be used.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIBattleSkillWidget : MonoBehaviour {
	public Text levelL;
	public Text countL;
	public GameObject mask;
	public BattleSkill bSkill;

	public void activate(bool active){
		GetComponent<Toggle> ().interactable = active;
		mask.SetActive (!active);
	}
}
