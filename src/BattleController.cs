using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle scene's controller on "Canvas": a tank and an HP bar for every tank of both sides, the
/// turns, moves, hits and heals the server sends, the skill panel kept up to date, and the results.
/// </summary>
public class BattleController : MonoBehaviour {
	public List<BattleSkill> battleSkills;
	public BattleCampaign mainCampaign;
	/// <summary>
	/// The tank whose turn it is.
	/// </summary>
	public BattleTank currentTank;
	public GameObject tankPrefab;
	public GameObject hpBarPrefab;
	public Transform field;
	public GUISkillPanel skillPanel;
	public GUITimer timer;

	Dictionary<long, TankController> tanks = new Dictionary<long, TankController>();
	Dictionary<long, GUIHPBar> bars = new Dictionary<long, GUIHPBar>();

	void Start() {
		battleSkills = Messages.instance.battleSkills;
		mainCampaign = Messages.instance.battleCampaigns[0];
		foreach (BattleCampaign side in Messages.instance.battleCampaigns) {
			foreach (BattleTank bt in side.battleTanks) {
				addTank(bt);
			}
		}
		skillPanel.updateSkill();
	}

	void addTank(BattleTank bt) {
		GameObject tank = Instantiate(tankPrefab);
		tank.transform.parent = field;
		TankController tc = tank.GetComponent<TankController>();
		tc.init(bt);
		tanks[bt.id] = tc;
		GameObject bar = Instantiate(hpBarPrefab);
		bar.transform.parent = transform;
		bars[bt.id] = bar.GetComponent<GUIHPBar>();
		bars[bt.id].init(tc);
	}

	/// <summary>
	/// The tank alive on a cell, or null.
	/// </summary>
	public TankController getTank(int x, int y) {
		foreach (TankController tc in tanks.Values) {
			if (tc.battleTank.x == x && tc.battleTank.y == y && !tc.battleTank.isDead) return tc;
		}
		return null;
	}

	public void onTurn(long id) {
		currentTank = tanks[id].battleTank;
		foreach (KeyValuePair<long, GUIHPBar> bar in bars) {
			bar.Value.setActive(bar.Key == id);
		}
		if (currentTank.isUserCampaign) {
			timer.onTurn(1);
			// Each skill can be used once a turn.
			foreach (BattleSkill s in battleSkills) {
				s.isUsed = false;
			}
			skillPanel.gameObject.SetActive(true);
			skillPanel.updateSkill();
		} else {
			timer.onTurn(2);
			skillPanel.onBack();
			skillPanel.deactivate();
		}
	}

	public void onMove(long id, int x, int y) {
		tanks[id].battleTank.x = x;
		tanks[id].battleTank.y = y;
		tanks[id].place();
	}

	public void onHit(long id, int damage) {
		BattleTank bt = tanks[id].battleTank;
		bt.hp -= damage;
		bt.isDead = bt.hp <= 0;
		bars[id].hitDamage(damage);
		skillPanel.updateSkill();
	}

	public void onHeal(long id, int hp) {
		tanks[id].battleTank.hp += hp;
		bars[id].addHp(hp);
		skillPanel.updateSkill();
	}

	public void onPremiumTank(BattleTank bt) {
		addTank(bt);
		skillPanel.isPremTankIsUsed = true;
		skillPanel.updateSkill();
	}

	public void skipTurn() {
		ClickSound.play();
		ServerAPI.skipTurn(currentTank.id);
	}

	/// <summary>
	/// A results prefab over the battle.
	/// </summary>
	public GameObject showResult(string prefab) {
		GameObject result = Instantiate(Resources.Load("Prefabs/GUI/" + prefab)) as GameObject;
		result.transform.parent = transform;
		return result;
	}
}
