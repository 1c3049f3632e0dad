using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the example as the player starts it: the in-process server, scene 0 and the page's
/// sign-in, with frames run until what is awaited shows. Everything is reset first.
/// </summary>
public class Session : IDisposable {
	public StringWriter output = new StringWriter();
	public GameServer server;
	/// <summary>Output lines this test expects that would otherwise fail it (see Dispose).</summary>
	public List<string> expected = new List<string>();
	static readonly string[] faults = {"Exception: ", "cannot click ", "nothing active at "};

	public Session(params string[] args) {
		reset();
		Player.output = output;
		Program.Setup(args.Contains("--prefs") ? args : args.Concat(new[] {"--prefs", Path.GetTempFileName()}).ToArray());
		server = Program.server;
	}

	bool started;

	/// <summary>What a closed page leaves: no object, no player data.</summary>
	static void reset() {
		Player.Reset();
		foreach (FieldInfo f in typeof(MainUser).GetFields()) f.SetValue(null, null);
		MainUser.exploredTanks = new List<InfoTank>();
		HangarControler.newLevelCamp = null;
		Game.needCheckPayment = false;
	}

	/// <summary>The page loaded again: the game starts afresh on the same server.</summary>
	public void Restart() {
		reset();
		Player.Start(0);
	}

	public Session Start() {
		if (!started) Player.Start(0);
		started = true;
		return this;
	}

	/// <summary>
	/// Signs in and waits for the hangar and the request for the app friends, if any, then half a
	/// second, as a player looks before clicking: the client drops a request sent sooner.
	/// </summary>
	public Session Hangar() {
		Start();
		Assert.True(Until(() => Game.instance && Game.instance.state == State.HANGAR && HangarControler.instance && Shows("MainInfo/text")), output.ToString());
		Until(() => { lock (server) return server.received.Contains("5"); }, 2);
		Until(() => false, 0.55f);
		return this;
	}

	public string Show() {
		return Commands.Show();
	}

	public bool Until(Func<bool> condition, float seconds = 5) {
		return Player.RunUntil(condition, seconds);
	}

	public bool Shows(string text, float seconds = 5) {
		return Until(() => Show().Contains(text), seconds);
	}

	/// <summary>The player's commands, a frame after each, as typed into the example.</summary>
	public void Run(params string[] commands) {
		foreach (string command in commands) {
			Commands.Run(command);
			Player.Frame();
		}
	}

	/// <summary>Runs request-sending commands once the half-second send throttle has passed.</summary>
	public void Send(params string[] commands) {
		foreach (string c in commands) Run("wait 0.55", c);
	}

	/// <summary>Waits until the server has received a request, e.g. "255 4".</summary>
	public bool Received(string request) {
		return Until(() => { lock (server) return server.received.Contains(request); });
	}

	/// <summary>A logged exception, or a command that found nothing to click, fails the test unless expected.</summary>
	public void Dispose() {
		server?.Stop();
		string fault = output.ToString().Split('\n').FirstOrDefault(l => faults.Any(l.Contains) && !expected.Any(l.Contains));
		Assert.True(fault == null, fault + "\n" + output);
	}
}
