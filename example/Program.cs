using System;
using System.Collections.Concurrent;
using System.Threading;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The program's start, the host's part: the server stand-in in-process on free local ports (or an
/// outside server), the player's settings, scene 0 with the hosting page's sign-in, then the
/// player's commands, one a line.
/// </summary>
public static class Program {
	public static GameServer server;

	/// <summary>
	/// --platform WebPlayer, Editor, Android, IPhonePlayer...; --social vk or fb; --player a first name
	/// or social id of the server stand-in, or with an outside server "id,accessToken[,auth_key]";
	/// --language English or Russian; --prefs the preferences file; --server ip:tcpPort:httpPort.
	/// </summary>
	public static void Setup(params string[] args) {
		string option(string name, string fallback) {
			int i = Array.IndexOf(args, "--" + name);
			return i >= 0 ? args[i + 1] : fallback;
		}
		string platform = option("platform", "WebPlayer");
		Player.platform = Enum.Parse<RuntimePlatform>(platform == "WebPlayer" || platform == "Editor" ? "Windows" + platform : platform);
		Player.language = Enum.Parse<SystemLanguage>(option("language", "English"));
		Player.prefsFile = option("prefs", "player.prefs");
		Social social = option("social", "vk") == "fb" ? Social.FB : Social.VK;
		string who = option("player", null);
		string[] address = option("server", null)?.Split(':');
		if (address == null) {
			server = new GameServer();
			who = server.SignIn(server.players.Find(p => p.social == (int)social && (who == null || p.firstName == who || p.socialId + "" == who)));
			address = new[] {"127.0.0.1", server.tcpPort + "", server.httpPort + ""};
			// What a second example needs to play on this server: --server and --player.
			Player.Write("server 127.0.0.1:" + server.tcpPort + ":" + server.httpPort);
			foreach (ServerPlayer p in server.players) Player.Write("player " + p.name + " " + server.SignIn(p));
		}
		foreach (string host in new[] {Game.host, "api.vk.com", "graph.facebook.com"}) Player.hosts[host] = "http://" + address[0] + ":" + address[2];
		// VK's order window, unpaid here, closes and the page asks the game to check the payment.
		Player.page = (function, values) => {
			if (function == "Order") Game.instance.GetComponent<VKApi>().checkPaiment("");
		};
		Scenes.Register(address[0], int.Parse(address[1]), game => {
			// The hosting page's part: the sign-in it got, handed to the game.
			if (social == Social.FB) {
				FB.userId = who.Split(',')[0];
				FB.accessToken = who.Split(',')[1];
				game.GetComponent<FBApi>().init();
			} else {
				game.initVK(who);
			}
		});
	}

	public static void Main(string[] args) {
		Setup(args);
		Player.Start(0);
		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.Add("quit");
		}) { IsBackground = true }.Start();
		while (!Player.quit) {
			if (lines.TryTake(out string line)) Commands.Run(line);
			else Thread.Sleep(15);
			Player.Frame();
		}
		server?.Stop();
	}
}
