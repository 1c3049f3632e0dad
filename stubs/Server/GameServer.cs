// Stand-in for the game server (not rebuilt), with its web scripts and the VK and Facebook web APIs
// the client calls. It runs in-process on free local ports, holds the players and the catalogue of
// server.json in memory, and answers each request by applying it plainly to that state. It writes
// the client's messages with the client's own PacketWriter, in the order Messages reads them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class ServerPlayer {
	public long id;
	public int social;
	public long socialId;
	public string firstName, lastName;
	public long[] friends;
	public int gold, rating, daily;
	public DateTime premium;
	public List<Campaign> campaigns = new List<Campaign>();
	public List<InfoTank> explored = new List<InfoTank>();
	/// <summary>The social network's access token and web auth key, and the game key last issued.</summary>
	public string accessToken, authKey, key;
	public ServerBattle battle;
	internal GameServer.Connection connection;

	public string name { get { return firstName + " " + lastName; } }
}

public class GameServer {
	public int tcpPort, httpPort;
	public int minVersion;
	public List<ServerPlayer> players = new List<ServerPlayer>();
	public List<InfoTank> tanks = new List<InfoTank>();
	public List<InfoSkill> skills = new List<InfoSkill>();
	public List<CampRegion> regions;
	/// <summary>Campaign level to the xp it starts at.</summary>
	public Dictionary<int, int> levels = new Dictionary<int, int>();
	/// <summary>What the server received: each request's method id, with the code of a notice, and each web path.</summary>
	public List<string> received = new List<string>();

	internal class Connection {
		public TcpClient client;
		public ServerPlayer player;
	}

	static readonly int[] premiumDays = {1, 7, 30};
	static readonly byte[] avatar = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
	TcpListener tcp;
	HttpListener http;
	List<Connection> connections = new List<Connection>();
	long nextId = 10000;

	public GameServer(int tcpPort = 0, int httpPort = 0) {
		JsonElement data = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "server.json"))).RootElement;
		minVersion = data.GetProperty("minVersion").GetInt32();
		foreach (JsonElement r in data.GetProperty("tanks").EnumerateArray()) {
			int[] v = r.EnumerateArray().Select(e => e.ValueKind == JsonValueKind.Number ? e.GetInt32() : 0).ToArray();
			tanks.Add(new InfoTank { id = v[0], campaign = v[1], type = v[2], level = v[3], isPremium = v[4] == 1, name = r[5].GetString(), hp = v[6], damage = v[7], range = v[8], moves = v[9], cost = v[10], xp = v[11], upgradeCost = v[12], parent = v[13] });
		}
		foreach (JsonElement r in data.GetProperty("skills").EnumerateArray()) {
			int[] v = r.EnumerateArray().Select(e => e.GetInt32()).ToArray();
			skills.Add(new InfoSkill { id = v[0], type = v[1], level = v[2], count = v[3], power = v[4], parent = v[5], needLevel = v[6], gold = v[7] });
		}
		foreach (JsonElement p in data.GetProperty("players").EnumerateArray()) {
			ServerPlayer player = new ServerPlayer {
				id = p.GetProperty("id").GetInt64(), social = p.GetProperty("social").GetInt32(), socialId = p.GetProperty("socialId").GetInt64(),
				firstName = p.GetProperty("firstName").GetString(), lastName = p.GetProperty("lastName").GetString(),
				friends = p.GetProperty("friends").EnumerateArray().Select(e => e.GetInt64()).ToArray(),
				gold = p.GetProperty("gold").GetInt32(), rating = p.GetProperty("rating").GetInt32(), daily = p.GetProperty("daily").GetInt32(),
				premium = DateTime.Now.AddDays(p.GetProperty("premium").GetInt32()),
				explored = p.GetProperty("explored").EnumerateArray().Select(e => tank(e.GetInt32())).ToList(),
				accessToken = Guid.NewGuid().ToString("N"), authKey = Guid.NewGuid().ToString("N")
			};
			foreach (JsonElement c in p.GetProperty("campaigns").EnumerateArray()) {
				Campaign campaign = new Campaign {
					id = player.id * 10 + c.GetProperty("type").GetInt32(), type = c.GetProperty("type").GetByte(), level = c.GetProperty("level").GetInt32(),
					xp = c.GetProperty("xp").GetInt32(), money = c.GetProperty("money").GetInt32(), slots = c.GetProperty("slots").GetInt32(),
					wins = c.GetProperty("wins").GetInt32(), defeats = c.GetProperty("defeats").GetInt32(), campaignRegion = c.GetProperty("region").GetInt32(),
					skills = c.GetProperty("skills").EnumerateArray().Select(e => new Skill { infoSkill = skill(e.GetInt32()) }).ToList()
				};
				foreach (JsonElement t in c.GetProperty("tanks").EnumerateArray()) {
					int[] v = t.EnumerateArray().Select(e => e.GetInt32()).ToArray();
					campaign.tanks.Add(new Tank { id = nextId++, infoTank = tank(v[0]), xp = v[1], hpLevel = v[2], damageLevel = v[3], campaign = campaign });
				}
				player.campaigns.Add(campaign);
			}
			players.Add(player);
		}
		IDictionary map = (IDictionary)MiniJSON.Json.Deserialize(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data.json")));
		regions = Data.readRegions(map);
		foreach (IDictionary l in (IList)map["levels"]) levels[Convert.ToInt32(l["level"])] = Convert.ToInt32(l["xp"]);
		Start(tcpPort, httpPort);
	}

	internal long newId() { return nextId++; }

	public InfoTank tank(int id) { return tanks.Find(t => t.id == id); }
	public InfoSkill skill(int id) { return skills.Find(s => s.id == id); }

	/// <summary>Listens on the given ports, or on free ones for 0.</summary>
	public void Start(int tcpPort, int httpPort) {
		tcp = new TcpListener(IPAddress.Loopback, tcpPort);
		tcp.Start();
		this.tcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
		if (httpPort == 0) {
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			httpPort = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
		}
		this.httpPort = httpPort;
		http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
		http.Start();
		new Thread(acceptLoop) { IsBackground = true }.Start(tcp);
		new Thread(webLoop) { IsBackground = true }.Start(http);
	}

	/// <summary>Closes the listeners and every client's link: the server is gone.</summary>
	public void Stop() {
		tcp.Stop();
		http.Close();
		lock (this) {
			foreach (Connection c in connections) c.client.Close();
			connections.Clear();
		}
	}

	/// <summary>The sign-in stand-in's answer for a player: "id,accessToken,auth_key", as the page passes it on.</summary>
	public string SignIn(ServerPlayer player) {
		return player.socialId + "," + player.accessToken + "," + player.authKey;
	}

	public ServerPlayer player(int social, long socialId) {
		return players.Find(p => p.social == social && p.socialId == socialId);
	}

	void acceptLoop(object listener) {
		try {
			while (true) {
				Connection c = new Connection { client = ((TcpListener)listener).AcceptTcpClient() };
				lock (this) connections.Add(c);
				new Thread(() => serve(c)) { IsBackground = true }.Start();
			}
		} catch (SocketException) {
		} catch (ObjectDisposedException) {
		}
	}

	/// <summary>Cuts whole packets (method byte, big-endian total length, payload) and handles each.</summary>
	void serve(Connection c) {
		try {
			NetworkStream stream = c.client.GetStream();
			while (true) {
				byte[] head = read(stream, new byte[3], 0);
				byte[] packet = new byte[head[1] << 8 | head[2]];
				head.CopyTo(packet, 0);
				read(stream, packet, 3);
				lock (this) handle(c, head[0], new PacketReader(packet));
			}
		} catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) {
		}
	}

	static byte[] read(Stream stream, byte[] buffer, int from) {
		while (from < buffer.Length) {
			int n = stream.Read(buffer, from, buffer.Length - from);
			if (n == 0) throw new IOException("closed");
			from += n;
		}
		return buffer;
	}

	internal void send(ServerPlayer player, PacketWriter pw) {
		if (player.connection == null) return;
		byte[] bytes = pw.close();
		try {
			player.connection.client.GetStream().Write(bytes, 0, bytes.Length);
		} catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) {
		}
	}

	void handle(Connection c, byte method, PacketReader pr) {
		ServerPlayer p = c.player;
		int code = method >= 254 ? pr.readByte() : 0;
		received.Add(method >= 254 ? method + " " + code : method.ToString());
		if (method == 1) {
			login(c, pr);
		} else if (p == null) {
			return;
		} else if (method >= 30 && method <= 34) {
			p.battle?.handle(method, pr);
		} else if (method == 254) {
			mess254(p, code);
		} else if (method == 255) {
			mess255(p, code, pr.readLong());
		} else {
			hangar(p, method, pr);
		}
	}

	// login: social byte, id long, key string, version int, 1 byte
	void login(Connection c, PacketReader pr) {
		ServerPlayer p = player(pr.readByte(), pr.readLong());
		string key = pr.readString();
		int version = pr.readInt();
		if (p == null || p.key == null || p.key != key) {
			received.Add("login refused");
			return;
		}
		if (version < minVersion) {
			PacketWriter old = new PacketWriter(254);
			old.writeByte(1);
			c.player = p;
			p.connection = c;
			send(p, old);
			return;
		}
		c.player = p;
		p.connection = c;
		sendCatalogue(p);
		sendUser(p, 1);
		PacketWriter pw = new PacketWriter(2);
		pw.writeByte((byte)p.campaigns.Count);
		foreach (Campaign campaign in p.campaigns) writeCampaign(pw, campaign);
		send(p, pw);
		sendExplored(p);
		if (p.battle != null) {
			p.battle.resend();
		} else if (p.daily > 0) {
			PacketWriter daily = new PacketWriter(255);
			daily.writeByte(1);
			daily.writeInt(p.daily);
			send(p, daily);
		}
	}

	void sendCatalogue(ServerPlayer p) {
		PacketWriter pw = new PacketWriter(4);
		pw.writeShort((short)tanks.Count);
		foreach (InfoTank t in tanks) {
			pw.writeInt(t.id);
			pw.writeByte((byte)t.campaign);
			pw.writeString(t.name);
			pw.writeByte((byte)t.type);
			pw.writeByte((byte)t.level);
			pw.writeByte((byte)(t.isPremium ? 1 : 0));
			pw.writeInt(t.hp);
			pw.writeInt(t.damage);
			pw.writeByte((byte)t.range);
			pw.writeByte((byte)t.moves);
			pw.writeInt(t.cost);
			pw.writeInt(t.xp);
			pw.writeInt(t.upgradeCost);
			pw.writeInt(t.parent);
		}
		send(p, pw);
		pw = new PacketWriter(5);
		pw.writeShort((short)skills.Count);
		foreach (InfoSkill s in skills) {
			pw.writeInt(s.id);
			pw.writeByte((byte)s.type);
			pw.writeByte((byte)s.level);
			pw.writeByte((byte)s.count);
			pw.writeInt(s.power);
			pw.writeInt(s.parent);
			pw.writeByte((byte)s.needLevel);
			pw.writeInt(s.gold);
		}
		send(p, pw);
	}

	int premiumLeft(ServerPlayer p) {
		return Math.Max(0, (int)(p.premium - DateTime.Now).TotalSeconds);
	}

	int place(ServerPlayer p) {
		return players.Count(o => o.rating > p.rating) + 1;
	}

	/// <summary>1 when signing in, else 7.</summary>
	internal void sendUser(ServerPlayer p, byte method) {
		PacketWriter pw = new PacketWriter(method);
		if (method == 1) {
			pw.writeLong(p.id);
			pw.writeByte((byte)p.social);
			pw.writeLong(p.socialId);
		}
		pw.writeInt(p.gold);
		pw.writeInt(premiumLeft(p));
		pw.writeInt(p.rating);
		if (method == 1) pw.writeInt(place(p));
		send(p, pw);
	}

	internal void writeCampaign(PacketWriter pw, Campaign c) {
		pw.writeLong(c.id);
		pw.writeByte(c.type);
		pw.writeInt(c.level);
		pw.writeInt(c.xp);
		pw.writeInt(c.money);
		pw.writeByte((byte)c.slots);
		pw.writeInt(c.wins);
		pw.writeInt(c.defeats);
		pw.writeInt(c.campaignRegion);
		pw.writeByte((byte)c.tanks.Count);
		foreach (Tank t in c.tanks) {
			pw.writeLong(t.id);
			pw.writeInt(t.infoTank.id);
			pw.writeInt(t.xp);
			pw.writeByte((byte)t.hpLevel);
			pw.writeByte((byte)t.damageLevel);
		}
		pw.writeByte((byte)c.skills.Count);
		foreach (Skill s in c.skills) pw.writeInt(s.infoSkill.id);
	}

	internal void sendCampaign(ServerPlayer p, Campaign c) {
		PacketWriter pw = new PacketWriter(3);
		writeCampaign(pw, c);
		send(p, pw);
	}

	void sendExplored(ServerPlayer p) {
		PacketWriter pw = new PacketWriter(6);
		pw.writeShort((short)p.explored.Count);
		foreach (InfoTank t in p.explored) pw.writeInt(t.id);
		send(p, pw);
	}

	Campaign campaign(ServerPlayer p, int type) {
		return p.campaigns.Find(c => c.type == type);
	}

	// 2 upgradeTank: campaign id long, tank id long, 1 gun or 2 armour byte; 3 buyRes: nation byte, gold int;
	// 4 buySkill: skill id int, nation byte; 5 getFriends: social byte, count int, social ids long
	void hangar(ServerPlayer p, byte method, PacketReader pr) {
		if (method == 2) {
			long id = pr.readLong();
			Campaign c = p.campaigns.Find(x => x.id == id);
			long tankId = pr.readLong();
			Tank t = c.tanks.Find(x => x.id == tankId);
			bool gun = pr.readByte() == 1;
			if (t.infoTank.isPremium || c.money < t.infoTank.upgradeCost || (gun ? t.damageLevel : t.hpLevel) >= 3) return;
			c.money -= t.infoTank.upgradeCost;
			if (gun) t.damageLevel++;
			else t.hpLevel++;
			sendCampaign(p, c);
		} else if (method == 3) {
			Campaign c = campaign(p, pr.readByte());
			int gold = pr.readInt();
			if (gold <= 0 || gold > p.gold) return;
			p.gold -= gold;
			c.money += gold * Data.moneyForGold;
			sendCampaign(p, c);
			sendUser(p, 7);
		} else if (method == 4) {
			InfoSkill next = skill(pr.readInt());
			Campaign c = campaign(p, pr.readByte());
			Skill s = c.skills.Find(x => x.infoSkill.parent == next.id);
			if (s == null || next.needLevel > c.level || next.gold > c.money) return;
			c.money -= next.gold;
			s.infoSkill = next;
			sendCampaign(p, c);
		} else if (method == 5) {
			int social = pr.readByte();
			int count = pr.readInt();
			List<ServerPlayer> known = new List<ServerPlayer>();
			for (int i = 0; i < count; i++) {
				ServerPlayer friend = player(social, pr.readLong());
				if (friend != null) known.Add(friend);
			}
			PacketWriter pw = new PacketWriter(8);
			pw.writeShort((short)known.Count);
			foreach (ServerPlayer f in known) {
				pw.writeLong(f.socialId);
				pw.writeLong(f.id);
				pw.writeInt(f.rating);
			}
			send(p, pw);
		}
	}

	// 1 check payment (none is ever credited), 2 ratings, 3 collect the daily reward, 4 share reward
	void mess254(ServerPlayer p, int code) {
		if (code == 2) {
			List<ServerPlayer> top = players.OrderByDescending(o => o.rating).Take(3).ToList();
			PacketWriter pw = new PacketWriter(10);
			pw.writeByte((byte)top.Count);
			foreach (ServerPlayer o in top) {
				pw.writeLong(o.id);
				pw.writeByte((byte)o.social);
				pw.writeLong(o.socialId);
				pw.writeInt(o.rating);
			}
			send(p, pw);
			return;
		}
		if (code == 3 && p.daily > 0) {
			p.gold += 50 * p.daily;
			p.daily = 0;
		} else if (code == 4) {
			p.gold += 20;
		}
		sendUser(p, 7);
	}

	// code and value: 1 add tank, 2 delete tank, 4 research, 5 buy slot, 6 premium, 7 battle, 8 friend
	// info, 9 region battle, 10 premium tank, 11 advance tank
	void mess255(ServerPlayer p, int code, long value) {
		InfoTank info = tank((int)value);
		Campaign c = info == null ? null : campaign(p, info.campaign);
		Tank own = p.campaigns.SelectMany(x => x.tanks).FirstOrDefault(t => t.id == value);
		switch (code) {
		case 1:
			if (info == null || info.level != 1 || info.isPremium || c.tanks.Count(t => !t.infoTank.isPremium) >= c.slots) return;
			c.tanks.Add(new Tank { id = nextId++, infoTank = info, campaign = c });
			sendCampaign(p, c);
			break;
		case 2:
			if (own == null || own.infoTank.isPremium || own.campaign.tanks.Count(t => t.infoTank.type == own.infoTank.type && !t.infoTank.isPremium) < 2) return;
			own.campaign.tanks.Remove(own);
			sendCampaign(p, own.campaign);
			break;
		case 4:
			if (info == null || p.explored.Contains(info) || !p.explored.Any(t => t.parent == info.id) || c.money < info.cost) return;
			c.money -= info.cost;
			p.explored.Add(info);
			sendExplored(p);
			sendCampaign(p, c);
			break;
		case 5:
			c = p.campaigns.Find(x => x.id == value);
			if (c == null || c.slots - 3 >= Data.slotPrices.Length || Data.slotPrices[c.slots - 3] > p.gold) return;
			p.gold -= Data.slotPrices[c.slots - 3];
			c.slots++;
			sendCampaign(p, c);
			sendUser(p, 7);
			break;
		case 6:
			if (value < 1 || value > premiumDays.Length || Data.premiumPrices[value - 1] > p.gold) return;
			p.gold -= Data.premiumPrices[value - 1];
			p.premium = (p.premium > DateTime.Now ? p.premium : DateTime.Now).AddDays(premiumDays[value - 1]);
			sendUser(p, 7);
			break;
		case 7:
		case 9:
			c = campaign(p, (int)value);
			if (p.battle != null || c == null || code == 9 && !regions.Any(r => r.number[c.type - 1] == c.campaignRegion + 1)) return;
			p.battle = new ServerBattle(this, p, c, code == 9);
			break;
		case 8:
			sendFriendInfo(p, players.Find(x => x.id == value));
			break;
		case 10:
			int needLevel = info == null ? 0 : info.level == 4 ? 10 : info.level == 6 ? 20 : 1;
			if (info == null || !info.isPremium || info.cost > p.gold || needLevel > c.level || c.tanks.Any(t => t.infoTank.isPremium && t.infoTank.level >= info.level)) return;
			p.gold -= info.cost;
			c.tanks.RemoveAll(t => t.infoTank.isPremium);
			c.tanks.Add(new Tank { id = nextId++, infoTank = info, campaign = c });
			sendCampaign(p, c);
			sendUser(p, 7);
			break;
		case 11:
			InfoTank next = own == null ? null : tank(own.infoTank.parent);
			if (next == null || !p.explored.Contains(next) || own.xp < own.infoTank.xp) return;
			own.infoTank = next;
			own.xp = 0;
			sendCampaign(p, own.campaign);
			break;
		}
	}

	void sendFriendInfo(ServerPlayer p, ServerPlayer f) {
		if (f == null) return;
		PacketWriter pw = new PacketWriter(9);
		pw.writeLong(f.id);
		pw.writeInt(f.rating);
		pw.writeInt(place(f));
		pw.writeByte((byte)f.campaigns.Count);
		foreach (Campaign c in f.campaigns.OrderBy(x => x.type)) {
			pw.writeInt(c.wins);
			pw.writeInt(c.defeats);
			pw.writeByte((byte)c.tanks.Count);
			foreach (Tank t in c.tanks) {
				pw.writeInt(t.infoTank.id);
				pw.writeByte((byte)(t.hpLevel + t.damageLevel));
			}
		}
		send(p, pw);
	}

	void webLoop(object listener) {
		try {
			while (true) {
				HttpListenerContext context = ((HttpListener)listener).GetContext();
				byte[] body;
				lock (this) {
					received.Add(context.Request.Url.AbsolutePath);
					body = web(context.Request.Url.AbsolutePath, context.Request.QueryString);
				}
				if (body == null) context.Response.StatusCode = 404;
				context.Response.Close(body ?? new byte[0], false);
			}
		} catch (HttpListenerException) {
		} catch (ObjectDisposedException) {
		}
	}

	/// <summary>
	/// The game's key scripts (a 32-character key, else an empty reply), VK's users.get and
	/// friends.getAppUsers, the Graph API's user and friends (an error object without a token), and
	/// the avatar images.
	/// </summary>
	byte[] web(string path, System.Collections.Specialized.NameValueCollection query) {
		string[] parts = path.Trim('/').Split('/');
		string token = query["accessToken"] ?? query["access_token"];
		ServerPlayer me = players.Find(p => p.accessToken == token);
		if (path.StartsWith("/tg/")) {
			ServerPlayer p = path == "/tg/vk/authkeyweb.php" ? players.Find(x => x.social == 2 && x.socialId + "" == query["uid"] && x.authKey == query["auth"])
				: me != null && me.social == (path == "/tg/fb/authkey.php" ? 1 : 2) ? me : null;
			if (p != null) p.key = Guid.NewGuid().ToString("N");
			return Encoding.UTF8.GetBytes(p == null ? "" : p.key);
		}
		if (parts[0] == "ava") return avatar;
		object json;
		if (path == "/method/users.get") {
			List<ServerPlayer> found = (query["user_ids"] ?? query["user_id"]).Split(',').Select(id => players.Find(p => p.social == 2 && p.socialId + "" == id)).Where(p => p != null).ToList();
			json = found.Count == 0 ? new Dictionary<string, object> { { "error", new { error_code = 113, error_msg = "Invalid user id" } } }
				: (object)new { response = found.Select(p => new { id = p.socialId, first_name = p.firstName, last_name = p.lastName, photo_200 = "https://api.vk.com/ava/" + p.socialId + ".png" }) };
		} else if (path == "/method/friends.getAppUsers" && me != null) {
			json = new { response = me.friends.Where(f => player(2, f) != null) };
		} else if (me == null && (parts.Length == 1 || path == "/me/friends")) {
			// The Graph API's answer to a call without a valid access token.
			json = new { error = new { message = "An active access token must be used.", type = "OAuthException", code = 2500 } };
		} else if (path == "/me/friends") {
			json = new { data = me.friends.Select(f => player(1, f)).Where(f => f != null).Select(f => new { id = f.socialId + "", name = f.name }) };
		} else if (parts.Length == 1 && players.Find(p => p.social == 1 && p.socialId + "" == parts[0]) is ServerPlayer fb) {
			// The Graph API gives only id and name for a user unless the request's fields
			// parameter asks for more, while this stub ignores fields and always adds picture.
			json = new { id = parts[0], name = fb.name, picture = new { data = new { url = "https://graph.facebook.com/ava/" + parts[0] + ".png" } } };
		} else {
			return null;
		}
		return JsonSerializer.SerializeToUtf8Bytes(json);
	}
}
