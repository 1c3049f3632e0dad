using UnityEngine;

/// <summary>
/// The battle field. In the player's turn a click on a cell uses the skill or the premium tank
/// chosen in the skill panel, attacks the enemy standing there, or moves the tank whose turn it is.
/// </summary>
public class Cells : MonoBehaviour {
	public GUISkillPanel skillPanel;
	BattleSkill skill;
	bool premTank;

	/// <summary>
	/// null clears the choice, the premium tank's too.
	/// </summary>
	public void selectSkill(BattleSkill s) {
		skill = s;
		premTank = false;
	}

	public void selectPremTankSkill() {
		skill = null;
		premTank = true;
	}

	public void onCellClick(int x, int y) {
		BattleController bc = GameObject.Find("Canvas").GetComponent<BattleController>();
		if (bc.currentTank == null || !bc.currentTank.isUserCampaign) return;
		TankController target = bc.getTank(x, y);
		if (skill != null) {
			// A skill needs a tank on the cell; the server decides whether it may take it.
			if (target != null) {
				ServerAPI.useSkill(skill.infoSkill.id, target.battleTank.id);
				skillPanel.onBack();
			}
		} else if (premTank) {
			if (target == null) {
				ServerAPI.usePremiumTank(new Vector2(x, y));
				skillPanel.onBack();
			}
		} else if (target == null) {
			ServerAPI.tankMove(bc.currentTank.id, new Vector2(x, y));
		} else if (!target.battleTank.isUserCampaign) {
			ServerAPI.tankAttack(bc.currentTank.id, target.battleTank.id);
		}
	}
}
