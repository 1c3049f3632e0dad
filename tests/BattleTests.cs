/*
 * Drives battles through a Session by text commands and checks the drawn screen text. It starts
 * battles from the hangar's battle button, from the region map, and by restarting mid-battle.
 * enemy() reads the live battle state to aim each click at a surviving enemy cell, attack()
 * repeats those clicks until a results screen appears, and fight() spends two skills before
 * attacking. BattleRuleTests covers the enemy's turn, the premium tank's single entry and a
 * cross-network opponent. It also builds the results prefabs directly under the hangar through
 * result(), with no battle fought.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 28 to 30: battles, as Ivan (VK, web).</summary>
public class BattleTests {
	/// <summary>A click on the first enemy alive.</summary>
	static string enemy() {
		// Each call reads battleCampaigns[1] again, so the target moves on as tanks fall. First
		// throws if no tank there is alive, so the caller must stop once the battle has ended.
		BattleTank t = Messages.instance.battleCampaigns[1].battleTanks.First(b => !b.isDead);
		// The cell is named by x and y joined with a comma, so a tank at 3,3 gives "click
		// Cells.3,3".
		return "click Cells." + t.x + "," + t.y;
	}

	/// <summary>Attacks on the first enemy alive until the results show, a request each half second; fails after 40.</summary>
	static void attack(Session s) {
		// "Result" is part of both the Results and RegionResult screen names, so one loop ends a
		// hangar battle and a region battle alike. The check comes before each attack, so no click
		// is sent once the results are up.
		for (int i = 0; !s.Shows("Result", 0.6f); i++) {
			Assert.True(i < 40, "the battle did not end");
			s.Run(enemy());
		}
	}

	/// <summary>Artillery and aviation on the first enemy alive, then attacks.</summary>
	static void fight(Session s) {
		// Each skill is selected with Run and its target clicked with Send. enemy() is called
		// again for the second skill, so the second strike aims at whatever is alive after the
		// first.
		s.Run("click GUISkillPanel.widgets[0]");
		s.Send(enemy());
		s.Run("click GUISkillPanel.widgets[1]");
		s.Send(enemy());
		attack(s);
	}

	[Fact]
	public void ABattleFromTheHangarIsFoughtToItsResultsAndBackToTheHangar() {
		using Session s = new Session().Hangar();
		// The upgrade screen opened twice must leave no handler that the campaign's update reaches after the hangar.
		s.Run("call HangarControler.onTankPlantClick", "call GUITankPlant.onUpgradeTank", "click HangarControler.mainButton", "call GUITankPlant.onUpgradeTank", "click HangarControler.mainButton", "click HangarControler.mainButton");
		// The rest of the test runs in the battle this button starts; the turn text and its colour
		// show the player moves first.
		s.Send("click GUIBattleButton.gameObject");
		Assert.True(s.Shows("Canvas/Timer/turnText \"Your turn\" {4D9F24}"));
		Assert.True(s.Shows("Canvas/RightAvatar/uiTexture [texture https://api.vk.com/ava/1002.png]"));
		// One screen capture serves the checks that follow, which describe the opening state: the
		// player's avatar, one repair left and the tank's health bar with its star fill of 0.17.
		string screen = s.Show();
		Assert.Contains("Canvas/LeftAvatar/uiTexture [texture https://api.vk.com/ava/1001.png]", screen);
		Assert.Contains("Canvas/SkillPanel/repair/countL \"1\"", screen);
		Assert.Contains("HPBar/cont/tankLabel \"Pz.Kpfw. II\" {FFB329}", screen);
		Assert.Contains("HPBar/cont/star/starSprite [sprite GUI/star] [fill 0.17]", screen);
		Assert.Contains("HPBar/cont/progress/fill [sprite GUI/hpFill] {C00202}", screen);
		// Artillery is selected and two cells are clicked. The health bar at 192,192 with a -156
		// label shows the strike landed, and afterwards the artillery widget is no longer
		// interactable.
		s.Run("click GUISkillPanel.widgets[0]");
		s.Send("click Cells.7,0", "click Cells.3,3");
		Assert.True(s.Shows("Canvas/HPBar [at 192,192]"));
		Assert.Contains("HPBar/DamageLabel \"-156\"", s.Show());
		Assert.Contains("Canvas/SkillPanel/artillery [not interactable]", s.Show());
		// Skipping gives the enemy its move. Afterwards the watched health reads 80 and the repair
		// counter line is present.
		s.Send("call BattleController.skipTurn");
		Assert.True(s.Shows("HPBar/cont/hpLabel \"80\"") && s.Shows("Canvas/SkillPanel/repair/countL"));
		// Repair is widget 2. Used on the same cell 3,3, it raises the health from 80 to 110,
		// matching the +30 label.
		s.Run("click GUISkillPanel.widgets[2]");
		s.Send("click Cells.3,3");
		Assert.True(s.Shows("HPBar/cont/hpLabel \"110\""));
		Assert.Contains("Canvas/DamageLabel \"+30\" {00D000", s.Show());
		// With the skills spent, plain attacks finish the battle.
		attack(s);
		screen = s.Show();
		// The victory pays +100 xp and +1,000 resources. tank1 earns +0 XP, tank2 earns +100 XP,
		// and tank4 is the Wespe.
		Assert.Contains("Canvas/Results/statusLabel \"Victory\" {66BF4A}", screen);
		Assert.Contains("Canvas/Results/xpText \"+100\"", screen);
		Assert.Contains("Canvas/Results/resText \"+1,000\"", screen);
		Assert.Contains("Canvas/Results/tank4/descriptionLabel \"Wespe\"", screen);
		Assert.Contains("Canvas/Results/tank1/xpLabel \"+0 XP\"", screen);
		Assert.Contains("Canvas/Results/tank2/xpLabel \"+100 XP\"", screen);
		s.Run("click GUIResultController.ok");
		// After OK the hangar's resources read 6,000. That is the 5,000 campaign 0 starts with
		// (the upgrade test leaves 4,800 after a 200 upgrade) plus the 1,000 won. Its win count
		// rises to 13.
		Assert.True(s.Shows("MainInfo/Resources/text \"6,000\""));
		Assert.Equal(13, MainUser.campaigns[0].wins);
	}

	[Fact]
	public void ARegionBattleFromTheMapEndsInTheRegionResultAndMovesTheMapOn() {
		using Session s = new Session().Hangar();
		// The map's attack starts a region battle, whose avatars are nation pictures rather than
		// player pictures.
		s.Run("call HangarControler.onSingleMapClick", "click GUISingleMap.reward.Attack");
		Assert.True(s.Shows("Canvas/RightAvatar/uiTexture [texture GUI/Avatars/USSRAvatar]"));
		Assert.Contains("Canvas/LeftAvatar/uiTexture [texture GUI/Avatars/REICHAvatar]", s.Show());
		fight(s);
		// Taking Kiev pays 1,500, the reward the map shows before the attack.
		Assert.True(s.Shows("Canvas/RegionResult/statusLabel \"Kiev is taken!\" {519F33}"));
		Assert.Contains("Canvas/RegionResult/reward/moneyLabel \"+1,500\"", s.Show());
		// A 0.6 wait separates closing the result from reopening the map. The next target is then
		// Paris, and Kiev takes the colour 744F0E90 that Warsaw has on the first map.
		s.Run("click GUIRegionResult.ok", "wait 0.6", "call HangarControler.onSingleMapClick");
		Assert.Contains("SINGLE_MAP/nameRegion \"Paris\"", s.Show());
		Assert.Contains("SINGLE_MAP/map/Kiev [sprite GUI/Map/Kiev] {744F0E90}", s.Show());
	}

	[Fact]
	public void SigningInAgainDuringABattleReturnsToIt() {
		using Session s = new Session().Hangar();
		// One move on cell 7,0 leaves a health of 126. After Restart the battle screen returns
		// with both the 126 and the 81 bars, so the battle resumes where it was rather than
		// starting over.
		s.Send("call HangarControler.onBattle", "click Cells.7,0");
		Assert.True(s.Shows("HPBar/cont/hpLabel \"126\""));
		s.Restart();
		Assert.True(s.Shows("Canvas/Timer/turnText \"Your turn\""));
		Assert.Contains("HPBar/cont/hpLabel \"126\"", s.Show());
		Assert.Contains("HPBar/cont/hpLabel \"81\"", s.Show());
	}
}

/// <summary>The rules the battle's jobs rest on.</summary>
public class BattleRuleTests {
	[Fact]
	public void TheEnemysTurnShowsAndThePremiumTankJoinsOnceAfterALoss() {
		using Session s = new Session().Hangar();
		s.Send("call HangarControler.onBattle");
		// At the start the premium tank widget cannot be used.
		Assert.True(s.Shows("Canvas/SkillPanel/premiumTank [not interactable]"));
		s.Send("call BattleController.skipTurn");
		Assert.True(s.Shows("Canvas/Timer/turnText \"Enemy's turn\" {D22B2B}"));
		// Turns pass until two Pz.Kpfw. II labels are on screen: splitting on the label gives
		// three pieces for two occurrences.
		s.Send("call BattleController.skipTurn", "call BattleController.skipTurn");
		Assert.True(s.Until(() => s.Show().Split("HPBar/cont/tankLabel \"Pz.Kpfw. II\"").Length == 3));
		Assert.True(s.Shows("Canvas/SkillPanel/repair/countL"));
		// From then on the premium tank widget is usable. Placing it on cell 1,0 adds a health bar
		// with the premium star and its name, and the widget turns on and unusable again, so it
		// joins only once.
		Assert.DoesNotContain("premiumTank [not interactable]", s.Show());
		s.Run("click GUISkillPanel.tankWidget");
		s.Send("click Cells.1,0");
		Assert.True(s.Shows("HPBar/cont/premStar [sprite GUI/premStar]"));
		Assert.Contains("HPBar/cont/tankLabel \"Pz.Kpfw. 35 (t)\"", s.Show());
		Assert.Contains("Canvas/SkillPanel/premiumTank [on] [not interactable]", s.Show());
	}

	[Fact]
	public void AVkPlayersBattleAgainstAFacebookPlayerGoesOnWithoutTheEnemysAvatar() {
		using Session s = new Session("--player", "Maria").Hangar();
		// This player's opponent is on Facebook. The server must see a request containing /2001,
		// and after a skip the player's turn must come back with no right-hand avatar drawn.
		s.Send("call HangarControler.onBattle");
		Assert.True(s.Shows("Canvas/Timer/turnText \"Your turn\""));
		Assert.True(s.Received("/2001"));
		s.Send("call BattleController.skipTurn");
		Assert.True(s.Shows("Canvas/Timer/turnText \"Your turn\""));
		Assert.DoesNotContain("RightAvatar/uiTexture", s.Show());
	}

	/// <summary>A results prefab over the screen, as BattleController.showResult puts it, alone.</summary>
	static string result(string prefab, System.Action<GameObject> init) {
		// Any earlier copy of the same prefab under the hangar is destroyed first, so consecutive
		// calls in one test show only the new one. init runs before a frame is played, and the
		// text returned is the screen after that frame.
		foreach (Transform t in HangarControler.instance.transform) if (t.name == prefab) Object.Destroy(t.gameObject);
		GameObject r = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GUI/" + prefab));
		r.transform.parent = HangarControler.instance.transform;
		init(r);
		Player.Frame();
		return Commands.Show();
	}

	[Fact]
	public void ResultsPutTheRealValuesInThePremiumColumnOnlyWithPremium() {
		using Session s = new Session().Hangar();
		// Status 2 shows Defeat. Without premium, the plain xp column shows the real +300 and the
		// premium column shows double, +600, in FFFFFF4C. The trailing \n in the check proves the
		// plain value has no colour suffix. Only one result tank is added, so no tank2 row
		// appears.
		ResultsInfo info = new ResultsInfo { status = 2, type = 2, xp = 300, money = 1000 };
		info.resultTanks.Add(new ResultTank { infotank = Data.instance.getInfoTank(201), xp = 300 });
		string screen = result("Results", r => r.GetComponent<GUIResultController>().init(info));
		Assert.Contains("Results/statusLabel \"Defeat\" {CC1F1F}", screen);
		Assert.Contains("Results/xpText \"+300\"\n", screen);
		Assert.Contains("Results/wpxpText \"+600\" {FFFFFF4C}", screen);
		Assert.Contains("Results/resImage [sprite GUI/ResIcons/USSRIcon]", screen);
		Assert.Contains("Results/tank1/xpLabel \"+300 XP\"", screen);
		Assert.DoesNotContain("Results/tank2", screen);
		// Premium ending a minute after now swaps the columns on the second build. The premium
		// column then shows the real +300, and the plain ones show halves in FFFFFF4C: +150 xp and
		// +500 of the 1,000 money.
		MainUser.premium = Time.time + 60;
		screen = result("Results", r => r.GetComponent<GUIResultController>().init(info));
		Assert.Contains("Results/wpxpText \"+300\"\n", screen);
		Assert.Contains("Results/xpText \"+150\" {FFFFFF4C}", screen);
		Assert.Contains("Results/resText \"+500\" {FFFFFF4C}", screen);
	}

	[Fact]
	public void ARegionsRewardShowsTheNationsResourceOrGold() {
		using Session s = new Session().Hangar();
		// init(1, 3) gives the REICH resource icon. init(1, 4) names Moscow and pays 100 with the
		// gold icon. init(2, 4) reports the failed attack and draws no reward block at all.
		Assert.Contains("RegionResult/reward/resImage [sprite GUI/ResIcons/ReichIcon]", result("RegionResult", r => r.GetComponent<GUIRegionResult>().init(1, 3)));
		string screen = result("RegionResult", r => r.GetComponent<GUIRegionResult>().init(1, 4));
		Assert.Contains("RegionResult/statusLabel \"Moscow is taken!\"", screen);
		Assert.Contains("RegionResult/reward/resImage [sprite GUI/ResIcons/GoldIcon]", screen);
		Assert.Contains("RegionResult/reward/moneyLabel \"+100\"", screen);
		screen = result("RegionResult", r => r.GetComponent<GUIRegionResult>().init(2, 4));
		Assert.Contains("RegionResult/statusLabel \"The attack failed\" {E13636}", screen);
		Assert.DoesNotContain("RegionResult/reward/", screen);
	}
}
