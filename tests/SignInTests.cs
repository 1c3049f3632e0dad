/*
 * Drives the client through Session from launch to the hangar under different command-line options
 * (platform, social network, language, prefs file). Each test checks the screen dump, the requests
 * the in-process server received and the logged output. Each Session is opened in a using block,
 * so its Dispose stops the server and fails the test on any logged fault line it was not told to
 * expect. The second class checks rules without playing: the sign-in endpoint on WebGL, and that
 * every localization key the sources ask for has both translations.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 5 and 25 to 27: start, sign-in and what the hangar shows first.</summary>
public class SignInTests {
	[Fact]
	public void VkInTheWebPageOpensTheHangar() {
		using Session s = new Session().Hangar();
		// The dump has one line per shown object, its path followed by its quoted text or a
		// bracketed sprite or texture.
		string screen = s.Show();
		Assert.Contains("Canvas/MainInfo/avatar [texture https://api.vk.com/ava/1001.png]", screen);
		Assert.Contains("Canvas/MainInfo/text \"Ivan Petrov\"", screen);
		Assert.Contains("Canvas/MainInfo/premiumText \"Base account\"", screen);
		Assert.Contains("Canvas/MainInfo/Gold/text \"2,000\"", screen);
		Assert.Contains("Canvas/MainInfo/Level/text \"5\"", screen);
		Assert.Contains("Canvas/MainInfo/Level/progress/percentsText \"50%\"", screen);
		Assert.Contains("Canvas/MainInfo/Resources/text \"5,000\"", screen);
		Assert.Contains("Canvas/MainInfo/Resources/icon [sprite GUI/ResIcons/ReichIcon]", screen);
		Assert.Contains("Canvas/Emblems/REICH [sprite GUI/Emblems/REICH]", screen);
		Assert.Contains("Canvas/Flags/REICH [sprite GUI/Flags/REICH]", screen);
		// The web page's sign-in asks for the key at authkeyweb.php, while the Editor test below
		// expects authkey.php.
		Assert.Contains("/tg/vk/authkeyweb.php", s.server.received);
	}

	[Fact]
	public void VkOnAPhoneShowsTheNoInternetDialogWhoseOkQuits() {
		using Session s = new Session("--platform", "Android").Start();
		Assert.True(s.Shows("Canvas/DialogInternetCon/noInternet \"No internet connection.\""));
		s.Run("click GUIDialogProblems.ok");
		// The OK button quits the application, which both sets Player.quit and logs the call.
		Assert.True(Player.quit);
		Assert.Contains("Application.Quit", s.output.ToString());
	}

	[Fact]
	public void VkInTheEditorTakesTheKeyWithTheAccessToken() {
		using Session s = new Session("--platform", "Editor").Hangar();
		Assert.Contains("Canvas/MainInfo/text \"Ivan Petrov\"", s.Show());
		Assert.Contains("/tg/vk/authkey.php", s.server.received);
	}

	[Fact]
	public void FacebookOpensTheHangarOfTheFacebookPlayer() {
		using Session s = new Session("--social", "fb").Hangar();
		string screen = s.Show();
		Assert.Contains("Canvas/MainInfo/avatar [texture https://graph.facebook.com/ava/2001.png]", screen);
		Assert.Contains("Canvas/MainInfo/text \"John Smith\"", screen);
		Assert.Contains("Canvas/MainInfo/Gold/text \"500\"", screen);
	}

	[Fact]
	public void AnUnreachableServerShowsTheDisconnectDialogAndReconnectSignsInAgain() {
		using Session s = new Session();
		// Stopping the server before the first frame makes the very first connection fail.
		s.server.Stop();
		s.Start();
		Assert.True(s.Shows("Canvas/DialogDisconnect/disconnect \"The connection to the server was lost.\""));
		// Restarting on the same ports lets the client's reconnect reach the server without being
		// told a new address.
		s.server.Start(s.server.tcpPort, s.server.httpPort);
		s.Run("click GUIDialogProblems.reconnect");
		Assert.True(s.Shows("Canvas/MainInfo/text \"Ivan Petrov\""));
	}

	[Fact]
	public void AnOldClientGetsTheUpdateDialogWhoseUpdateOpensTheStore() {
		using Session s = new Session("--platform", "Android");
		// Any minimum version above the client's own makes the server ask for an update.
		s.server.minVersion = Data.version + 1;
		s.Start();
		Assert.True(s.Shows("Canvas/DialogUpdate/needUpdate \"A new version of the game is out.\""));
		s.Run("click GUIDialogProblems.update");
		Assert.Contains("OpenURL market://details?id=com.example.tanksandgenerals", s.output.ToString());
	}

	[Fact]
	public void TheChosenQualityIsAppliedSavedAndRestoredAtTheNextStart() {
		// Both sessions share this file as saved preferences, so the second one starts with what
		// the first one stored.
		string prefs = Path.GetTempFileName();
		using (Session s = new Session("--prefs", prefs).Hangar()) {
			s.Run("call GUILeftMenu.show", "call GUILMSecondary.onSettings", "click GUILMSettings.toggleGroup.High");
			// The test expects the High toggle to set quality level 2.
			Assert.Equal(2, QualitySettings.GetQualityLevel());
		}
		using (Session s = new Session("--prefs", prefs).Hangar()) {
			Assert.Equal(2, QualitySettings.GetQualityLevel());
			s.Run("call GUILeftMenu.show", "call GUILMSecondary.onSettings");
			Assert.Contains("Settings/Quality/High [on]", s.Show());
		}
	}

	[Fact]
	public void ARussianSystemShowsRussianTextsTankNamesAndBattleButton() {
		using Session s = new Session("--language", "Russian").Hangar();
		string screen = s.Show();
		Assert.Contains("Canvas/MainInfo/premiumText \"Базовый аккаунт\"", screen);
		Assert.Contains("Canvas/BattleButton [sprite GUI/BattleButtonRU]", screen);
		// The second flag toggle switches the nation before the tank plant opens.
		s.Run("click GUIFlagsBottom.toggles[1]", "call HangarControler.onTankPlantClick");
		screen = s.Show();
		Assert.Contains("Canvas/StateName \"Танковый завод\"", screen);
		Assert.Contains("TankWidget/nameText \"Т-26\"", screen);
	}

	[Fact]
	public void TheSpinnerTurnsWhileSigningInAndTheFpsAndFullscreenShowInTheWebPlayer() {
		using Session s = new Session().Start();
		// The unclosed "[turned" accepts any rotation that follows it.
		Assert.True(s.Shows("Game/Loading [sprite GUI/loading] [turned"));
		s.Hangar();
		string screen = s.Show();
		Assert.DoesNotContain("Game/Loading", screen);
		Assert.Contains("Canvas/FullScreen [sprite GUI/fullscreen]", screen);
		// Matches a frame-time label such as "16.7 ms (60 fps)".
		Assert.Matches(@"\[label\] \d+\.\d ms \(\d+ fps\)", screen);
	}
}

public class SignInRuleTests {
	[Fact]
	public void VkOnWebGlTakesTheKeyAsInTheWebPage() {
		using Session s = new Session("--platform", "WebGLPlayer").Hangar();
		Assert.Contains("/tg/vk/authkeyweb.php", s.server.received);
	}

	[Fact]
	public void EveryTextTheCodeAsksForIsInTheTableInBothLanguages() {
		// Climbs up from the test binaries until a folder holds the "src" sources.
		string root = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(root, "src"))) root = Path.GetDirectoryName(root);
		// Collects each key passed as a string literal to Get, with or without a space before the
		// parenthesis, e.g. Get("noInternet") gives noInternet.
		string[] keys = Directory.GetFiles(Path.Combine(root, "src"), "*.cs").SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Get ?\(""(\w+)""\)").Select(m => m.Groups[1].Value)).Distinct().ToArray();
		string[][] table = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt")).Select(l => l.Split('\t')).ToArray();
		// Guards against the pattern silently matching nothing, which would let the check below
		// pass vacuously.
		Assert.True(keys.Length > 40);
		// Each key needs a row of exactly three tab-separated columns, the key and two non-empty
		// texts.
		Assert.All(keys, key => Assert.Contains(table, row => row[0] == key && row.Length == 3 && row[1] != "" && row[2] != ""));
	}
}
