using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handles the server's messages by method id, as ServerSocket routes them. Each handler reads its
/// fields in the order its comment gives; counts are bytes unless the comment says short. Updates
/// change the objects already held, so views that keep a reference see them.
/// </summary>
public class Messages : MonoBehaviour {
	public static Messages instance;

	public delegate void updateUserDelegate();
	public delegate void updateCampaignDelegate(Campaign campaign);
	public delegate void updateRating();

	public event updateUserDelegate onSetCampaigns;
	public event updateUserDelegate onUpdateUser;
	public event updateUserDelegate onExploreTank;
	public event updateCampaignDelegate onUpdateCampaign;
	public event updateRating onRating;
	public event updateUserDelegate onSetFriends;

	/// <summary>
	/// The two sides of the current battle, index 0 the player's, and the player's battle skills.
	/// </summary>
	public List<BattleCampaign> battleCampaigns;
	public List<BattleSkill> battleSkills;
	/// <summary>
	/// 0 in a battle between players, the defending nation in a region battle.
	/// </summary>
	public int nation;

	void Awake() {
		instance = this;
	}

	// 1: id long, social byte, socialId long, gold int, premium seconds left int, rating int, place int
	public void initUser(PacketReader pr) {
		MainUser.id = pr.readLong();
		MainUser.social = pr.readByte();
		MainUser.socialId = pr.readLong();
		MainUser.gold = pr.readInt();
		MainUser.premium = Time.time + pr.readInt();
		MainUser.rating = pr.readInt();
		MainUser.ratingPlace = pr.readInt();
	}

	// 2: count, then each campaign: id long and the rest as readCampaign reads it
	public void setCampaigns(PacketReader pr) {
		List<Campaign> campaigns = new List<Campaign>();
		int count = pr.readByte();
		for (int i = 0; i < count; i++) {
			Campaign campaign = new Campaign();
			campaign.id = pr.readLong();
			readCampaign(pr, campaign);
			campaigns.Add(campaign);
		}
		MainUser.campaigns = campaigns;
		if (Game.instance.state == State.LOGIN) {
			Game.instance.state = State.HANGAR;
			Game.instance.loadingScreen(false);
			Application.LoadLevel("Hangar");
		} else if (onSetCampaigns != null) {
			onSetCampaigns();
		}
	}

	// 3: one campaign: id long, by which it is matched, and the rest as readCampaign reads it
	public void updateCampaign(PacketReader pr) {
		long id = pr.readLong();
		Campaign campaign = MainUser.campaigns.Find(c => c.id == id);
		readCampaign(pr, campaign);
		if (onUpdateCampaign != null) onUpdateCampaign(campaign);
	}

	/// <summary>
	/// After the id long: type byte, level int, xp int, money int, slots byte, wins int, defeats int, region int,
	/// tank count, each: id long, info tank int, xp int, hpLevel byte, damageLevel byte;
	/// skill count, each: info skill int. Tanks already held are updated in place.
	/// </summary>
	void readCampaign(PacketReader pr, Campaign campaign) {
		campaign.type = pr.readByte();
		campaign.level = pr.readInt();
		campaign.xp = pr.readInt();
		campaign.money = pr.readInt();
		campaign.slots = pr.readByte();
		campaign.wins = pr.readInt();
		campaign.defeats = pr.readInt();
		campaign.campaignRegion = pr.readInt();
		List<Tank> tanks = new List<Tank>();
		int count = pr.readByte();
		for (int i = 0; i < count; i++) {
			long id = pr.readLong();
			Tank tank = campaign.tanks.Find(t => t.id == id);
			if (tank == null) tank = new Tank();
			tank.id = id;
			tank.infoTank = Data.instance.getInfoTank(pr.readInt());
			tank.xp = pr.readInt();
			tank.hpLevel = pr.readByte();
			tank.damageLevel = pr.readByte();
			tank.campaign = campaign;
			tanks.Add(tank);
		}
		campaign.tanks = tanks;
		campaign.skills = new List<Skill>();
		count = pr.readByte();
		for (int i = 0; i < count; i++) {
			Skill skill = new Skill();
			skill.infoSkill = Data.instance.getInfoSkill(pr.readInt());
			campaign.skills.Add(skill);
		}
	}

	// 4: count short, each: id int, campaign byte, name string, type byte, level byte, premium byte,
	// hp int, damage int, range byte, moves byte, cost int, xp int, upgrade cost int, parent int
	public void setTanks(PacketReader pr) {
		Data.instance.infoTanks.Clear();
		int count = pr.readShort();
		for (int i = 0; i < count; i++) {
			InfoTank t = new InfoTank();
			t.id = pr.readInt();
			t.campaign = pr.readByte();
			t.name = pr.readString();
			t.type = pr.readByte();
			t.level = pr.readByte();
			t.isPremium = pr.readByte() == 1;
			t.hp = pr.readInt();
			t.damage = pr.readInt();
			t.range = pr.readByte();
			t.moves = pr.readByte();
			t.cost = pr.readInt();
			t.xp = pr.readInt();
			t.upgradeCost = pr.readInt();
			t.parent = pr.readInt();
			Data.instance.infoTanks.Add(t);
		}
	}

	// 5: count short, each: id int, type byte, level byte, count byte, power int, parent int,
	// need level byte, price int
	public void setSkills(PacketReader pr) {
		Data.instance.infoSkills.Clear();
		int count = pr.readShort();
		for (int i = 0; i < count; i++) {
			InfoSkill s = new InfoSkill();
			s.id = pr.readInt();
			s.type = pr.readByte();
			s.level = pr.readByte();
			s.count = pr.readByte();
			s.power = pr.readInt();
			s.parent = pr.readInt();
			s.needLevel = pr.readByte();
			s.gold = pr.readInt();
			Data.instance.infoSkills.Add(s);
		}
	}

	// 6: count short, each: info tank id int
	public void setExploredTanks(PacketReader pr) {
		List<InfoTank> explored = new List<InfoTank>();
		int count = pr.readShort();
		for (int i = 0; i < count; i++) {
			explored.Add(Data.instance.getInfoTank(pr.readInt()));
		}
		MainUser.exploredTanks = explored;
		if (onExploreTank != null) onExploreTank();
	}

	// 7: gold int, premium seconds left int, rating int
	public void updateUser(PacketReader pr) {
		MainUser.gold = pr.readInt();
		MainUser.premium = Time.time + pr.readInt();
		MainUser.rating = pr.readInt();
		if (onUpdateUser != null) onUpdateUser();
	}

	// 8: count short, each: social id long, player id long, rating int; the app friends the server knows
	public void setFriends(PacketReader pr) {
		int count = pr.readShort();
		for (int i = 0; i < count; i++) {
			long socialId = pr.readLong();
			long id = pr.readLong();
			int rating = pr.readInt();
			foreach (Friend friend in Data.instance.friends) {
				if (friend.socialId == socialId) {
					friend.id = id;
					friend.rating = rating;
				}
			}
		}
		if (onSetFriends != null) onSetFriends();
	}

	// 9: player id long, rating int, place int, campaign count, each: wins int, defeats int,
	// tank count, each: info tank int, grade byte
	public void setFriendInfo(PacketReader pr) {
		long id = pr.readLong();
		Friend friend = Data.instance.friends.Find(f => f.id == id);
		friend.rating = pr.readInt();
		friend.place = pr.readInt();
		friend.friendCampaigns.Clear();
		int count = pr.readByte();
		for (int i = 0; i < count; i++) {
			FriendCampaign campaign = new FriendCampaign();
			campaign.wins = pr.readInt();
			campaign.defeats = pr.readInt();
			int tanks = pr.readByte();
			for (int j = 0; j < tanks; j++) {
				FriendTank tank = new FriendTank();
				tank.infoTank = Data.instance.getInfoTank(pr.readInt());
				tank.garde = pr.readByte();
				campaign.friendTanks.Add(tank);
			}
			friend.friendCampaigns.Add(campaign);
		}
		HangarControler.instance.onFriensInfo(friend);
	}

	// 10: count, each: player id long, social byte, social id long, rating int; best first
	public void setUserRating(PacketReader pr) {
		List<UserRating> ratings = new List<UserRating>();
		int count = pr.readByte();
		for (int i = 0; i < count; i++) {
			UserRating rating = new UserRating();
			rating.id = pr.readLong();
			rating.social = pr.readByte();
			rating.socialId = pr.readLong();
			rating.rating = pr.readInt();
			ratings.Add(rating);
		}
		MainUser.userRatings = ratings;
		if (onRating != null) onRating();
	}

	// 11: campaign id long, level int; shown now in the hangar, else kept for the next hangar
	public void setNewLevel(PacketReader pr) {
		long id = pr.readLong();
		Campaign campaign = MainUser.campaigns.Find(c => c.id == id);
		campaign.level = pr.readInt();
		if (HangarControler.instance != null) {
			HangarControler.instance.onDialog("DialogNewLevel").GetComponent<GUIDialogNewLevel>().init(campaign);
		} else {
			HangarControler.newLevelCamp = campaign;
		}
	}

	// 30: both sides, each: social byte, social id long, campaign id long (0 when not the player's),
	// tank count, each tank as readBattleTank reads it; then skill count, each: info skill int, count byte
	public void initBattle(PacketReader pr) {
		nation = 0;
		readBattle(pr);
	}

	// 41: as 30, on signing in again during a battle
	public void reInitBattle(PacketReader pr) {
		initBattle(pr);
	}

	// 42: defending nation byte, then as 30
	public void initBattleRegion(PacketReader pr) {
		nation = pr.readByte();
		readBattle(pr);
	}

	// 43: as 42, on signing in again during a region battle
	public void reInitBattleRegion(PacketReader pr) {
		initBattleRegion(pr);
	}

	void readBattle(PacketReader pr) {
		battleCampaigns = new List<BattleCampaign>();
		for (int i = 0; i < 2; i++) {
			BattleCampaign side = new BattleCampaign();
			side.social = pr.readByte();
			side.socialId = pr.readLong();
			long campaignId = pr.readLong();
			side.campaign = MainUser.campaigns.Find(c => c.id == campaignId);
			int count = pr.readByte();
			for (int j = 0; j < count; j++) {
				side.battleTanks.Add(readBattleTank(pr, i == 0));
			}
			battleCampaigns.Add(side);
		}
		battleSkills = new List<BattleSkill>();
		int skills = pr.readByte();
		for (int i = 0; i < skills; i++) {
			BattleSkill skill = new BattleSkill();
			skill.infoSkill = Data.instance.getInfoSkill(pr.readInt());
			skill.count = pr.readByte();
			battleSkills.Add(skill);
		}
		Game.instance.state = State.BATTLE;
		Application.LoadLevel("Battle");
	}

	/// <summary>
	/// id long, info tank int, hp int, max hp int, x byte, y byte, star level byte, immobilized turns byte
	/// </summary>
	BattleTank readBattleTank(PacketReader pr, bool isUser) {
		BattleTank tank = new BattleTank();
		tank.id = pr.readLong();
		tank.infoTank = Data.instance.getInfoTank(pr.readInt());
		tank.hp = pr.readInt();
		tank.maxHp = pr.readInt();
		tank.x = pr.readByte();
		tank.y = pr.readByte();
		tank.starLevel = pr.readByte();
		tank.imobilizedTurns = pr.readByte();
		tank.isDead = tank.hp <= 0;
		tank.isUserCampaign = isUser;
		return tank;
	}

	BattleController battle() {
		return GameObject.Find("Canvas").GetComponent<BattleController>();
	}

	// 31: tank id long, whose turn it is
	public void tankTurn(PacketReader pr) {
		battle().onTurn(pr.readLong());
	}

	// 32: tank id long, x byte, y byte
	public void tankMove(PacketReader pr) {
		battle().onMove(pr.readLong(), pr.readByte(), pr.readByte());
	}

	// 33: attacker id long, target id long, damage int
	public void tankAttack(PacketReader pr) {
		pr.readLong();
		battle().onHit(pr.readLong(), pr.readInt());
	}

	// 34: info skill id int, target id long, damage or, for a repair, hp int
	public void useSkill(PacketReader pr) {
		int id = pr.readInt();
		BattleSkill skill = battleSkills.Find(s => s.infoSkill.id == id);
		skill.count--;
		skill.isUsed = true;
		long target = pr.readLong();
		int value = pr.readInt();
		if (skill.infoSkill.type == 3) {
			battle().onHeal(target, value);
		} else {
			battle().onHit(target, value);
		}
	}

	// 45: the player's premium tank as readBattleTank reads it
	public void usePremiumTank(PacketReader pr) {
		BattleTank tank = readBattleTank(pr, true);
		battleCampaigns[0].battleTanks.Add(tank);
		battle().onPremiumTank(tank);
	}

	// 40: status byte, nation byte, xp int, money int, tank count, each: info tank int, xp int
	public void battleResults(PacketReader pr) {
		ResultsInfo info = new ResultsInfo();
		info.status = pr.readByte();
		info.type = pr.readByte();
		info.xp = pr.readInt();
		info.money = pr.readInt();
		int count = pr.readByte();
		for (int i = 0; i < count; i++) {
			ResultTank tank = new ResultTank();
			tank.infotank = Data.instance.getInfoTank(pr.readInt());
			tank.xp = pr.readInt();
			info.resultTanks.Add(tank);
		}
		Game.instance.state = State.HANGAR;
		battle().showResult("Results").GetComponent<GUIResultController>().init(info);
	}

	// 44: status byte (1 won), region id int
	public void battleRegionResults(PacketReader pr) {
		int status = pr.readByte();
		int region = pr.readInt();
		Game.instance.state = State.HANGAR;
		battle().showResult("RegionResult").GetComponent<GUIRegionResult>().init(status, region);
	}

	// 254: code byte; 1: this client's version is older than the server wants
	public void mess254(PacketReader pr) {
		if (pr.readByte() == 1) {
			GameObject dialog = Instantiate(Resources.Load("Prefabs/GUI/Dialogs/DialogUpdate")) as GameObject;
			dialog.transform.parent = GameObject.Find("Canvas").transform;
		}
	}

	// 255: code byte, value int; 1: the daily reward, value its day
	public void mess255(PacketReader pr) {
		int code = pr.readByte();
		int value = pr.readInt();
		if (code == 1) {
			HangarControler.instance.onDaily(value);
		}
	}
}
