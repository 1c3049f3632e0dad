// Stand-in for the game server's battles (not rebuilt), kept plainly: the player's campaign tanks
// against another player's or the region's nation, on a small field; sides alternate and the other
// side acts at once; damage comes from the catalogue with upgrade bonuses, skills act by their power;
// a side with no tank alive loses.
using System;
using System.Collections.Generic;
using System.Linq;

public class ServerBattle {
	public const int width = 8, height = 6;

	GameServer server;
	ServerPlayer player;
	Campaign campaign;
	ServerPlayer enemy;
	CampRegion region;
	int nation;
	public List<BattleTank> own = new List<BattleTank>(), enemies = new List<BattleTank>();
	List<BattleTank> order = new List<BattleTank>();
	Dictionary<BattleTank, int> damage = new Dictionary<BattleTank, int>();
	List<BattleSkill> skills;
	int turn;
	bool premiumUsed;

	/// <summary>A battle against the next player's campaign of the same nation, or for the campaign's next map region.</summary>
	public ServerBattle(GameServer server, ServerPlayer player, Campaign campaign, bool forRegion) {
		this.server = server;
		this.player = player;
		this.campaign = campaign;
		foreach (Tank t in campaign.tanks.Where(t => !t.infoTank.isPremium)) own.Add(tank(t.id, t.infoTank, t.hpLevel, t.damageLevel, own.Count, true));
		if (forRegion) {
			region = server.regions.Find(r => r.number[campaign.type - 1] == campaign.campaignRegion + 1);
			nation = region.nation[campaign.type - 1];
			foreach (BattleTank t in own) {
				InfoTank info = server.tanks.Find(i => i.campaign == nation && !i.isPremium && i.type == t.infoTank.type && i.level == t.infoTank.level)
					?? server.tanks.Find(i => i.campaign == nation && !i.isPremium && i.type == t.infoTank.type && i.level == 1);
				enemies.Add(tank(server.newId(), info, 0, 0, enemies.Count, false));
			}
		} else {
			enemy = server.players[(server.players.IndexOf(player) + 1) % server.players.Count];
			Campaign other = enemy.campaigns.Find(c => c.type == campaign.type) ?? enemy.campaigns[0];
			foreach (Tank t in other.tanks.Where(t => !t.infoTank.isPremium)) enemies.Add(tank(t.id, t.infoTank, t.hpLevel, t.damageLevel, enemies.Count, false));
		}
		for (int i = 0; i < Math.Max(own.Count, enemies.Count); i++) {
			if (i < own.Count) order.Add(own[i]);
			if (i < enemies.Count) order.Add(enemies[i]);
		}
		skills = campaign.skills.Select(s => new BattleSkill { infoSkill = s.infoSkill, count = s.infoSkill.count }).ToList();
		send(forRegion ? (byte)42 : (byte)30);
	}

	BattleTank tank(long id, InfoTank info, int hpLevel, int damageLevel, int row, bool isOwn) {
		int hp = (int)(info.hp * (1 + 0.1f * hpLevel));
		BattleTank t = new BattleTank { id = id, infoTank = info, hp = hp, maxHp = hp, x = isOwn ? 0 : width - 1, y = row, starLevel = hpLevel + damageLevel, isUserCampaign = isOwn };
		damage[t] = (int)(info.damage * (1 + 0.1f * damageLevel));
		return t;
	}

	/// <summary>Sends the whole battle again to a player who signed in during it.</summary>
	public void resend() {
		send(region != null ? (byte)43 : (byte)41);
	}

	// 30, 41: both sides and the skills; 42, 43: the defending nation first; then the turn
	void send(byte method) {
		PacketWriter pw = new PacketWriter(method);
		if (region != null) pw.writeByte((byte)nation);
		writeSide(pw, player.social, player.socialId, campaign.id, own);
		writeSide(pw, enemy == null ? 0 : enemy.social, enemy == null ? 0 : enemy.socialId, 0, enemies);
		pw.writeByte((byte)skills.Count);
		foreach (BattleSkill s in skills) {
			pw.writeInt(s.infoSkill.id);
			pw.writeByte((byte)s.count);
		}
		server.send(player, pw);
		sendTurn();
	}

	void writeSide(PacketWriter pw, int social, long socialId, long campaignId, List<BattleTank> tanks) {
		pw.writeByte((byte)social);
		pw.writeLong(socialId);
		pw.writeLong(campaignId);
		pw.writeByte((byte)tanks.Count);
		foreach (BattleTank t in tanks) writeTank(pw, t);
	}

	void writeTank(PacketWriter pw, BattleTank t) {
		pw.writeLong(t.id);
		pw.writeInt(t.infoTank.id);
		pw.writeInt(t.hp);
		pw.writeInt(t.maxHp);
		pw.writeByte((byte)t.x);
		pw.writeByte((byte)t.y);
		pw.writeByte((byte)t.starLevel);
		pw.writeByte((byte)t.imobilizedTurns);
	}

	void sendTurn() {
		PacketWriter pw = new PacketWriter(31);
		pw.writeLong(order[turn].id);
		server.send(player, pw);
	}

	BattleTank alive(List<BattleTank> side, long id) {
		return side.Find(t => t.id == id && !t.isDead);
	}

	bool free(int x, int y) {
		return x < width && y < height && !order.Any(t => !t.isDead && t.x == x && t.y == y);
	}

	// 30 move: id long, x byte, y byte; 31 attack: id long, target long; 32 skill: skill id int,
	// target long; 33 skip: id long; 34 premium tank: x byte, y byte
	public void handle(byte method, PacketReader pr) {
		BattleTank current = order[turn];
		if (method == 32) {
			useSkill(pr.readInt(), pr.readLong());
		} else if (method == 34) {
			usePremiumTank(pr.readByte(), pr.readByte());
		} else if (pr.readLong() == current.id) {
			if (method == 30) {
				int x = pr.readByte(), y = pr.readByte();
				if (!free(x, y)) return;
				current.x = x;
				current.y = y;
				PacketWriter pw = new PacketWriter(32);
				pw.writeLong(current.id);
				pw.writeByte((byte)x);
				pw.writeByte((byte)y);
				server.send(player, pw);
			} else if (method == 31) {
				BattleTank target = alive(enemies, pr.readLong());
				if (target == null) return;
				if (hit(current, target)) return;
			}
			nextTurn();
		}
	}

	/// <summary>Sends 33 and tells whether the battle ended.</summary>
	bool hit(BattleTank attacker, BattleTank target) {
		int dealt = Math.Min(damage[attacker], target.hp);
		target.hp -= dealt;
		target.isDead = target.hp <= 0;
		PacketWriter pw = new PacketWriter(33);
		pw.writeLong(attacker.id);
		pw.writeLong(target.id);
		pw.writeInt(dealt);
		server.send(player, pw);
		return ended();
	}

	/// <summary>The turn passes on; each enemy tank acts at once on the first of the player's tanks alive.</summary>
	void nextTurn() {
		do {
			do {
				turn = (turn + 1) % order.Count;
			} while (order[turn].isDead);
			sendTurn();
			if (!order[turn].isUserCampaign && hit(order[turn], own.First(t => !t.isDead))) return;
		} while (!order[turn].isUserCampaign);
		foreach (BattleSkill s in skills) s.isUsed = false;
	}

	/// <summary>Artillery destroys an enemy up to its power's level, aviation deals its power, repair heals it.</summary>
	void useSkill(int id, long targetId) {
		BattleSkill s = skills.Find(x => x.infoSkill.id == id);
		if (s == null || s.count <= 0 || s.isUsed || !order[turn].isUserCampaign) return;
		BattleTank target = alive(s.infoSkill.type == 3 ? own : enemies, targetId);
		if (target == null || s.infoSkill.type == 1 && target.infoTank.level > s.infoSkill.power) return;
		int value = s.infoSkill.type == 1 ? target.hp : Math.Min(s.infoSkill.power, s.infoSkill.type == 2 ? target.hp : target.maxHp - target.hp);
		target.hp += s.infoSkill.type == 3 ? value : -value;
		target.isDead = target.hp <= 0;
		s.count--;
		s.isUsed = true;
		PacketWriter pw = new PacketWriter(34);
		pw.writeInt(id);
		pw.writeLong(targetId);
		pw.writeInt(value);
		server.send(player, pw);
		ended();
	}

	/// <summary>The campaign's premium tank, once a battle, after one of the player's tanks is lost.</summary>
	void usePremiumTank(int x, int y) {
		Tank premium = campaign.tanks.Find(t => t.infoTank.isPremium);
		if (premium == null || premiumUsed || !own.Any(t => t.isDead) || !free(x, y) || !order[turn].isUserCampaign) return;
		premiumUsed = true;
		BattleTank t = tank(premium.id, premium.infoTank, 0, 0, 0, true);
		t.x = x;
		t.y = y;
		own.Add(t);
		order.Add(t);
		PacketWriter pw = new PacketWriter(45);
		writeTank(pw, t);
		server.send(player, pw);
	}

	/// <summary>
	/// A side with no tank alive loses: xp and resources (double with premium), the campaign's wins,
	/// defeats, level and region, then the results.
	/// </summary>
	bool ended() {
		if (own.Any(t => !t.isDead) && enemies.Any(t => !t.isDead)) return false;
		player.battle = null;
		bool win = own.Any(t => !t.isDead);
		int bonus = player.premium > DateTime.Now ? 2 : 1;
		int xp = (win ? 100 : 40) * bonus, money = (win ? 1000 : 400) * bonus;
		campaign.xp += xp;
		campaign.money += money;
		if (win) campaign.wins++;
		else campaign.defeats++;
		player.rating = Math.Max(0, player.rating + (win ? 10 : -5));
		// Each tank's own gain: none for the premium tank, up to its cap for the others.
		Dictionary<BattleTank, int> gains = own.ToDictionary(bt => bt, bt => {
			Tank t = campaign.tanks.Find(x => x.id == bt.id);
			int before = t.xp;
			if (!t.infoTank.isPremium) t.xp = Math.Min(t.xp + xp, t.infoTank.xp);
			return t.xp - before;
		});
		int level = campaign.level;
		while (server.levels.TryGetValue(campaign.level + 1, out int next) && campaign.xp >= next) campaign.level++;
		if (win && region != null) {
			campaign.campaignRegion++;
			if (region.rewardType[campaign.type - 1] == 0) campaign.money += region.reward[campaign.type - 1];
			else player.gold += region.reward[campaign.type - 1];
		}
		server.sendCampaign(player, campaign);
		server.sendUser(player, 7);
		PacketWriter pw;
		if (campaign.level > level) {
			pw = new PacketWriter(11);
			pw.writeLong(campaign.id);
			pw.writeInt(campaign.level);
			server.send(player, pw);
		}
		if (region != null) {
			pw = new PacketWriter(44);
			pw.writeByte((byte)(win ? 1 : 2));
			pw.writeInt(region.id);
		} else {
			pw = new PacketWriter(40);
			pw.writeByte((byte)(win ? 1 : 2));
			pw.writeByte(campaign.type);
			pw.writeInt(xp);
			pw.writeInt(money);
			pw.writeByte((byte)own.Count);
			foreach (BattleTank t in own) {
				pw.writeInt(t.infoTank.id);
				pw.writeInt(gains[t]);
			}
		}
		server.send(player, pw);
		return true;
	}
}
