/*
 * Walks the hangar's screens through Session commands and checks the drawn screen text, the output
 * log, and the shared MainUser and Data state. Each test starts a fresh session at the hangar,
 * shaped by --player, --social, --platform or --prefs options. Without them the default player is
 * used, whose figures recur across tests: 2,000 gold and 5,000 resources in campaign 0.
 * HangarTests follows the main jobs screen by screen, and HangarRuleTests covers refusals,
 * shortages, platform branches and ordering.
 */
using System.IO;
using UnityEngine;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs 6 to 24: the hangar, as Ivan (VK, web) unless a job needs another player.</summary>
public class HangarTests {
	/// <summary>
	/// Returns group 1 of every match, in screen order, so each pattern must hold exactly one
	/// capturing group for the value wanted. No match gives an empty array.
	/// </summary>
	static string[] all(string screen, string pattern) {
		return Regex.Matches(screen, pattern).Select(m => m.Groups[1].Value).ToArray();
	}

	[Fact]
	public void ScreensOpenWithTitlesTheMainButtonGoesBackAndTheMenuSlidesInAndOut() {
		using Session s = new Session().Hangar();
		// Opening General staff over Tank plant gives the back icon. One back returns to Tank
		// plant with the home icon. After two more clicks the icon is the menu icon, and the test
		// waits until the left menu's line drops its [at ...] position.
		s.Run("call HangarControler.onTankPlantClick", "call HangarControler.onGeneralStaffClick");
		Assert.Contains("Canvas/StateName \"General staff\"", s.Show());
		Assert.Contains("Canvas/MainButton/icon [sprite GUI/backIcon]", s.Show());
		s.Run("click HangarControler.mainButton");
		Assert.Contains("Canvas/StateName \"Tank plant\"", s.Show());
		Assert.Contains("Canvas/MainButton/icon [sprite GUI/homeIcon]", s.Show());
		s.Run("click HangarControler.mainButton", "click HangarControler.mainButton");
		Assert.Contains("Canvas/MainButton/icon [sprite GUI/menuIcon]", s.Show());
		Assert.True(s.Until(() => !s.Show().Contains("Canvas/LeftMenu [at")));
		// Settings then Community leaves only the community panel, and the web session shows no
		// exit button. The VK link is written to the output as an OpenURL line.
		s.Run("click GUILeftMenu.SettingsButton", "click GUILeftMenu.CommunityButton", "click GUILMSecondary.community.VK");
		string screen = s.Show();
		Assert.Contains("Secondary/Community/VK/vk \"VK\"", screen);
		Assert.DoesNotContain("Secondary/Settings", screen);
		Assert.DoesNotContain("ExitButton", screen);
		Assert.Contains("OpenURL http://vk.com/example_game_page", s.output.ToString());
		// The main button now closes the menu: it ends at -300,0 and the community panel is gone.
		s.Run("click HangarControler.mainButton");
		Assert.True(s.Shows("Canvas/LeftMenu [at -300,0]"));
		Assert.DoesNotContain("Secondary/Community", s.Show());
	}

	[Fact]
	public void TheBottomFlagsSwitchTheNation() {
		using Session s = new Session().Hangar();
		// Flag toggle 1 switches to the USSR, shown by its emblem and flag, 800 resources with the
		// USSR icon, and level 2 at 25%. No REICH emblem is left.
		s.Run("click GUIFlagsBottom.toggles[1]");
		string screen = s.Show();
		Assert.Contains("Canvas/Emblems/USSR [sprite GUI/Emblems/USSR]", screen);
		Assert.Contains("Canvas/Flags/USSR [sprite GUI/Flags/USSR]", screen);
		Assert.DoesNotContain("REICH [sprite GUI/Emblems", screen);
		Assert.Contains("Resources/text \"800\"", screen);
		Assert.Contains("Resources/icon [sprite GUI/ResIcons/USSRIcon]", screen);
		Assert.Contains("Level/text \"2\"", screen);
		Assert.Contains("Level/progress/percentsText \"25%\"", screen);
		Assert.Contains("FlagsBottom/USSR [on]", screen);
		// With the tank plant open the flags are not on screen. The message the click then logs is
		// first added to expected; after the click it appears in the output and the flags stay
		// hidden.
		s.expected.Add("nothing active at GUIFlagsBottom");
		s.Run("call HangarControler.onTankPlantClick", "click GUIFlagsBottom.toggles[2]");
		Assert.Contains("nothing active at GUIFlagsBottom.toggles[2]", s.output.ToString());
		Assert.DoesNotContain("FlagsBottom", s.Show());
	}

	[Fact]
	public void TheTankPlantListsTanksAndSlotsAndShowsTheSelectedTank() {
		using Session s = new Session().Hangar();
		// Widget 1 is the second Pz.Kpfw. II. Selecting it shows its 40% xp, its next tank and
		// health 132 with +10%. A drag of 30 shows as a turn of -30 on the tank container.
		s.Run("call HangarControler.onTankPlantClick", "click GUITankPlant.widgets[1]", "drag GUITankPlant.Drag 30");
		string screen = s.Show();
		// Five tanks in widget order, so widgets[2] is Panzerjager I, [3] the Wespe and [4]
		// Pz.Kpfw. 35 (t). Later tests index widgets by this order. The add-tank widget and a slot
		// for sale at 1,200 follow them.
		Assert.Equal(new[] {"Pz.Kpfw. II", "Pz.Kpfw. II", "Panzerjager I", "Wespe", "Pz.Kpfw. 35 (t)"}, all(screen, "container/TankWidget/nameText \"([^\"]+)\""));
		Assert.Contains("container/AddTankWidget/addTank \"Add a tank\"", screen);
		Assert.Contains("container/BuySlotWidget/priceText \"1,200\"", screen);
		Assert.Contains("Panel/hpText \"<color=#61FD30>+10%</color>  132\"", screen);
		Assert.Contains("Panel/nextTankWidget/nameText \"Pz.Kpfw. III\"", screen);
		Assert.Contains("tankXpProgress/percentsText \"40%\"", screen);
		Assert.Contains("TankContainer [turned -30]", screen);
		Assert.Contains("TankContainer/model [sprite TanksModels/REICH/Pz.Kpfw. II]", screen);
	}

	[Fact]
	public void ATankAddedToAnEmptySlotJoinsTheList() {
		using Session s = new Session().Hangar();
		// For the USSR the empty slot is widget 2, after two tanks. The dialog offers three tanks,
		// and adding the third, SU-5, leaves no add-tank widget on screen.
		s.Run("click GUIFlagsBottom.toggles[1]", "call HangarControler.onTankPlantClick", "click GUITankPlant.widgets[2]");
		Assert.Equal(new[] {"T-26", "SU-76", "SU-5"}, all(s.Show(), "DialogAddTank/tank\\d/nameText \"([^\"]+)\""));
		Assert.DoesNotMatch("DialogAddTank/tank\\d/star", s.Show());
		s.Run("click GUIDialogAddTank.widgets[2]", "click GUIDialogAddTank.green");
		Assert.True(s.Shows("container/TankWidget/nameText \"SU-5\""));
		Assert.DoesNotContain("AddTankWidget", s.Show());
	}

	[Fact]
	public void ABoughtSlotCostsItsPriceInGold() {
		using Session s = new Session().Hangar();
		// Widget 6 comes after five tanks and the add-tank widget, so it is the slot for sale.
		// Buying it makes a second add-tank slot and takes 1,200 of the 2,000 gold, leaving 800.
		s.Run("call HangarControler.onTankPlantClick", "click GUITankPlant.widgets[6]");
		Assert.Contains("Canvas/DialogBuySlot/price \"1,200\"", s.Show());
		s.Run("click GUIDialogBuySlot.buy");
		Assert.True(s.Until(() => s.Show().Split("AddTankWidget").Length == 3));
		Assert.DoesNotContain("BuySlotWidget", s.Show());
		Assert.Equal(800, MainUser.gold);
	}

	[Fact]
	public void ADeletedTankLeavesTheListAfterTheConfirmation() {
		using Session s = new Session().Hangar();
		// Confirming the deletion of the selected Pz.Kpfw. II leaves one of the two and adds a
		// second empty slot.
		s.Run("call HangarControler.onTankPlantClick", "call GUITankPlant.onDeleteTank");
		Assert.Contains("Canvas/DialogGreyRed/text \"Delete this tank?\"", s.Show());
		s.Run("click GUIDialog2Buttons.green");
		Assert.True(s.Until(() => all(s.Show(), "TankWidget/nameText \"(Pz.Kpfw. II)\"").Length == 1));
		Assert.True(s.Until(() => all(s.Show(), "(AddTankWidget)/addTank").Length == 2));
	}

	[Fact]
	public void AnUpgradeRaisesTheChosenStatForItsPrice() {
		using Session s = new Session().Hangar();
		s.Run("call HangarControler.onTankPlantClick", "call GUITankPlant.onUpgradeTank");
		string screen = s.Show();
		Assert.Contains("UPGRADE_TANK/gun [on]", screen);
		Assert.Contains("UPGRADE_TANK/armor/levelArmorText \"I\"", screen);
		Assert.Contains("UPGRADE_TANK/priceText \"200\"", screen);
		s.Run("click GUIUpgradeTank.toggleArmor", "click GUIUpgradeTank.upgradeButton");
		Assert.True(s.Shows("UPGRADE_TANK/armor/levelArmorText \"II\""));
		Assert.Equal(4800, MainUser.campaigns[0].money);
	}

	[Fact]
	public void ATankWithFullXpAndItsNextTankResearchedAdvances() {
		using Session s = new Session().Hangar();
		// The first tank is selected by default. It has full xp and its next tank, Pz.Kpfw. III,
		// researched, so the missing-xp text and disabled button are absent, and advancing
		// replaces it in the list.
		s.Run("call HangarControler.onTankPlantClick", "call GUITankPlant.onIncreaseTank");
		string screen = s.Show();
		Assert.Contains("DialogIncrease/nextTankWidget/nameText \"Pz.Kpfw. III\"", screen);
		Assert.DoesNotContain("DialogIncrease/notEnogh", screen);
		Assert.DoesNotContain("DialogIncrease/increase [not interactable]", screen);
		s.Run("click GUIDialogIncrease.increaseButton");
		Assert.True(s.Shows("container/TankWidget/nameText \"Pz.Kpfw. III\""));
	}

	[Fact]
	public void TheResearchTreeShowsColumnsAndResearchesForResources() {
		using Session s = new Session().Hangar();
		// The \w+ in the pattern matches any widget kind, so Pz.Kpfw. IV is listed while still a
		// research widget at 3,000, at index 4 of the column. Researching it takes campaign 0 from
		// 5,000 to 2,000, and back on the staff screen it shows as researched.
		s.Run("call HangarControler.onGeneralStaffClick");
		string screen = s.Show();
		Assert.Equal(new[] {"Pz.Kpfw. II", "Pz.Kpfw. III", "Pz.Kpfw. IV"}, all(screen, "tanksTransform/\\w+/nameText \"([^\"]+)\""));
		Assert.Contains("tanksTransform/ResearchWidget/countText \"3,000\"", screen);
		Assert.Contains("atSpgsTransform/ResearchWidget/nameText \"StuG III\" {808080}", screen);
		s.Run("click GUIGeneralStaff.tanksTransform[4]");
		Assert.Contains("EXPLORE_TANK/bottom/priceText \"3,000\"", s.Show());
		s.Run("click GUIExploreTank.bottom.Research");
		Assert.True(s.Until(() => !s.Show().Contains("EXPLORE_TANK/bottom") && MainUser.campaigns[0].money == 2000));
		s.Run("click HangarControler.mainButton");
		Assert.Contains("tanksTransform/ResearchedWidget/nameText \"Pz.Kpfw. IV\"", s.Show());
	}

	[Fact]
	public void TheLaboratoryUpgradesSkillsAndSellsPremiumTanks() {
		using Session s = new Session().Hangar();
		// REICH's artillery skill costs 1,000. Buying lifts skill 1 to level II and its count to
		// 2, the next count shown before. Premium tank 2 is locked below nation level 10.
		s.Run("call HangarControler.onLaboratoryClick");
		string screen = s.Show();
		Assert.Contains("LABORATORY/SkillPanel/nameText \"Artillery\"", screen);
		Assert.Contains("LABORATORY/SkillPanel/nextLevel/nextCountText \"2\"", screen);
		Assert.Contains("LABORATORY/bottom/priceText \"1,000\"", screen);
		Assert.Contains("premiumTank2/disable/needNationLevel \"Needs nation level 10\"", screen);
		s.Run("click GUILaboratory.bottom.Buy");
		Assert.True(s.Shows("LABORATORY/skill1/levelText \"II\""));
		Assert.Contains("LABORATORY/SkillPanel/countText \"2\"", s.Show());
		// On the USSR laboratory premium tank 1 costs 300 gold. Buying it marks it with the green
		// sprite and leaves 1,700 of the 2,000 gold.
		s.Run("click HangarControler.mainButton", "click GUIFlagsBottom.toggles[1]", "call HangarControler.onLaboratoryClick", "click GUILaboratory.tankWidgets[0]");
		Assert.Contains("LABORATORY/bottom/priceText \"300\"", s.Show());
		s.Send("click GUILaboratory.bottom.Buy");
		Assert.True(s.Shows("LABORATORY/premiumTank1 [sprite GUI/greenSprite]"));
		Assert.True(s.Until(() => MainUser.gold == 1700));
	}

	[Fact]
	public void GoldPackagesShowBonusAndPriceAndVkOrdersThroughThePage() {
		using Session s = new Session().Hangar();
		// Toggle 1 selects the 300 + 30 package at 1.99 USD. On VK, Buy calls Order(10) on the
		// page, and the test waits for the user update. The gold then still reads 2,000, the
		// amount the other tests start from.
		s.Run("call HangarControler.onGoldClick", "click GUIGoldTab.toggles[1]");
		string screen = s.Show();
		Assert.Contains("Gold/package2/descrText \"300 gold + 30 bonus\"", screen);
		Assert.Contains("Gold/package7/priceText \"99.99 USD\"", screen);
		Assert.Contains("GOLD_OPERATIONS/Gold/priceText \"1.99 USD\"", screen);
		Assert.Contains("GOLD_OPERATIONS/premiumTab/premium \"Premium\" {879CA7}", screen);
		bool answered = false;
		Messages.instance.onUpdateUser += () => answered = true;
		s.Run("click GUIGoldTab.Buy");
		Assert.Contains("ExternalCall Order(10)", s.output.ToString());
		Assert.True(s.Until(() => answered));
		Assert.Equal(2000, MainUser.gold);
	}

	[Fact]
	public void PremiumTimeIsBoughtAndTheAccountLineShowsTheTimeLeft() {
		using Session s = new Session().Hangar();
		// Premium option 2 costs 1,500 gold. Buying gives 30 days and leaves 500, so the same
		// price turns red.
		s.Run("call HangarControler.onMainInfoClick", "click GUIPremiumTab.toggles[2]");
		Assert.Contains("Premium/priceText \"1,500\"", s.Show());
		s.Run("click GUIPremiumTab.Buy");
		Assert.True(s.Shows("MainInfo/premiumText \"Premium account  30 d\" {FFC961}"));
		Assert.Contains("Premium/priceText \"1,500\" {FF0000}", s.Show());
	}

	[Fact]
	public void GoldExchangesForResourcesAtTheTypedAmount() {
		using Session s = new Session().Hangar();
		// Typing 2x5 keeps only the digits, 25. At 100 resources per gold that shows 2,500 with
		// the REICH icon. Exchanging makes resources 5,000 + 2,500 = 7,500 and gold 2,000 − 25 =
		// 1,975.
		s.Run("call HangarControler.onResourcesClick", "set GUIExchangeTab.inputField.text 2x5");
		string screen = s.Show();
		Assert.Contains("Exchange/inputField \"25\"", screen);
		Assert.Contains("Exchange/resText \"2,500\"", screen);
		Assert.Contains("Exchange/resImage [sprite GUI/ResIcons/ReichIcon]", screen);
		s.Run("click GUIExchangeTab.exButton");
		Assert.True(s.Shows("MainInfo/Resources/text \"7,500\""));
		Assert.True(s.Shows("MainInfo/Gold/text \"1,975\""));
	}

	[Fact]
	public void TheRatingShowsStatisticsAndTheLeaderboardWhoseRowsOpenPlayersPages() {
		using Session s = new Session().Hangar();
		// REICH wins of 70.59% over 17 battles mean 12 wins, the count the hangar battle raises to
		// 13. Three leaderboard places are listed, and a click on the first row opens that
		// player's page through ExternalEval.
		s.Run("call HangarControler.onRatingClick");
		Assert.True(s.Shows("PlayerRating/ratingText \"1,200\" {FFC854}"));
		string screen = s.Show();
		Assert.Contains("ACHIEVEMENTS/REICHBattles \"17\"", screen);
		Assert.Contains("ACHIEVEMENTS/REICHWins \"70.59%\"", screen);
		Assert.Contains("ACHIEVEMENTS/personalWins \"70%\"", screen);
		Assert.Contains("ACHIEVEMENTS/personalPlace \"3\"", screen);
		Assert.Equal(new[] {"1", "2", "3"}, all(screen, "PlayerRating/placeText \"(\\d)\""));
		Assert.True(s.Shows("PlayerRating/avaImage [texture https://api.vk.com/ava/1003.png]"));
		s.Run("click GUIRatingPanel.content[0]");
		Assert.Contains("ExternalEval window.open('https://vk.com/id1003','_blank')", s.output.ToString());
	}

	[Fact]
	public void AFriendsViewOpensTheFriendsStatisticsAndTanksAndInviteGoesToThePage() {
		using Session s = new Session().Hangar();
		// The first friend's view with a loaded avatar is on the home screen. Invite goes to the
		// page as an ExternalCall, and opening the first friend shows the friend's name with REICH
		// selected.
		Assert.True(s.Shows("HOME/Friends/container/FriendView/avaImage [texture https://api.vk.com/ava/1002.png]"));
		s.Run("click GUIFriends.InviteButton", "click GUIFriends.container[0]");
		Assert.Contains("ExternalCall Invite()", s.output.ToString());
		Assert.True(s.Shows("Canvas/FriendTop/text \"Maria Sokolova\""));
		Assert.Contains("FRIEND_INFO/REICH [on]", s.Show());
		// Toggle 1 selects the friend's USSR page. REICH's flag falls back to its default sprite
		// and the USSR flag uses the checked one. The page lists the friend's three USSR tanks,
		// 75% wins and a 1,500 rating.
		s.Run("click GUIFriendInfo.toggles[1]");
		string screen = s.Show();
		Assert.Contains("FRIEND_INFO/REICH/default [sprite GUI/Flags/REICH]", screen);
		Assert.Contains("FRIEND_INFO/USSR/checked [sprite GUI/Flags/USSRChecked]", screen);
		Assert.Contains("FRIEND_INFO/USSRWins \"75%\"", screen);
		Assert.Contains("FRIEND_INFO/personalRating \"1,500\"", screen);
		Assert.Equal(new[] {"T-26", "SU-76", "SU-5"}, all(screen, "content/TankWidget/nameText \"([^\"]+)\""));
	}

	[Fact]
	public void TheMapColoursRegionsPulsesTheNextTargetAndAttacks() {
		using Session s = new Session().Hangar();
		// Warsaw is drawn in 744F0E90 and Moscow in FF000090. The next target is Kiev, under the
		// USSR flag with a 1,500 reward. Kiev's line differs after a 0.2 wait, which is the pulse,
		// and attacking must send 255 9 to the server.
		s.Run("call HangarControler.onSingleMapClick");
		string screen = s.Show();
		Assert.Contains("SINGLE_MAP/map/Warsaw [sprite GUI/Map/Warsaw] {744F0E90}", screen);
		Assert.Contains("SINGLE_MAP/map/Moscow [sprite GUI/Map/Moscow] {FF000090}", screen);
		Assert.Contains("SINGLE_MAP/nameRegion \"Kiev\"", screen);
		Assert.Contains("SINGLE_MAP/flag [sprite GUI/Flags/USSR]", screen);
		Assert.Contains("SINGLE_MAP/reward/priceText \"1,500\"", screen);
		s.Run("wait 0.2");
		Assert.NotEqual(Regex.Match(screen, "map/Kiev .*").Value, Regex.Match(s.Show(), "map/Kiev .*").Value);
		s.Run("click GUISingleMap.reward.Attack");
		Assert.True(s.Received("255 9"));
	}

	[Fact]
	public void TheDailyRewardMarksTheDayAndCollectingAddsItAndGoesBack() {
		using Session s = new Session("--player", "Maria").Hangar();
		// For this player the daily screen opens on day 3. Collecting sets the gold to 250 and
		// closes the screen.
		Assert.True(s.Shows("Canvas/DAILY/day3 [on]"));
		s.Run("click GUIDaily.Collect");
		Assert.True(s.Shows("MainInfo/Gold/text \"250\""));
		Assert.DoesNotContain("DAILY", s.Show());
	}

	[Fact]
	public void ANewLevelAfterABattleShowsInTheHangarAndSharesOnVk() {
		using Session s = new Session("--player", "Alexei").Hangar();
		// This player only skips turns, at most 40 times, until the results show. OK then shows
		// the level 3 dialog with the REICH flag, and sharing posts to the VK wall through
		// ExternalEval.
		s.Send("call HangarControler.onBattle");
		Assert.True(s.Shows("Canvas/Timer/turnText \"Your turn\""));
		for (int i = 0; !s.Show().Contains("Canvas/Results"); i++) {
			Assert.True(i < 40, "the battle did not end");
			s.Send("call BattleController.skipTurn");
		}
		s.Run("click GUIResultController.ok");
		Assert.True(s.Shows("Canvas/DialogNewLevel/descr \"You have reached level 3!\""));
		Assert.Contains("Canvas/DialogNewLevel/REICH [sprite GUI/Flags/REICH]", s.Show());
		s.Run("click GUIDialogNewLevel.share");
		Assert.Contains("ExternalEval VK.api('wall.post',{ovner_id:'1003',message:'Я достиг 3 уровня за Германию!", s.output.ToString());
	}

	[Fact]
	public void ThePhonesRatePromptShowsOnceAfterTenBattlesAndOpensTheStore() {
		// The prefs file starts at 11 battles, so the first Android session shows the rate prompt.
		// After rate opens the store, a second session on the same file shows no prompt, so the
		// one showing carries over through that file.
		string prefs = Path.GetTempFileName();
		File.WriteAllText(prefs, "battles=11\n");
		using (Session s = new Session("--platform", "Android", "--prefs", prefs).Hangar()) {
			Assert.Contains("Canvas/DialogRate/rateUs", s.Show());
			s.Run("click GUIDialogProblems.rate");
			Assert.Contains("OpenURL market://details?id=com.example.tanksandgenerals", s.output.ToString());
		}
		using (Session s = new Session("--platform", "Android", "--prefs", prefs).Hangar()) {
			Assert.DoesNotContain("DialogRate", s.Show());
		}
	}
}

/// <summary>The rules and branches the hangar's jobs rest on.</summary>
public class HangarRuleTests {
	[Fact]
	public void SlotWidgetsAskForLevelsOrGoldAndTooLittleGoldLeadsToTheGoldTab() {
		using Session s = new Session("--player", "Maria").Hangar();
		s.Run("call HangarControler.onTankPlantClick");
		string screen = s.Show();
		Assert.Contains("BuySlotOrLevelWidget/loText \"Level 10 or\"", screen);
		Assert.Contains("BuySlotOrLevelWidget/loText \"Level 20 or\"", screen);
		Assert.Equal(3, Regex.Matches(screen, "priceText \"300\"").Count);
		s.Run("click GUITankPlant.widgets[5]");
		Assert.Contains("Canvas/DialogGreyGreen/text \"Not enough gold.\"", s.Show());
		s.Run("click GUIDialog2Buttons.green");
		Assert.Contains("GOLD_OPERATIONS/goldTab [on]", s.Show());
		Assert.DoesNotContain("DialogGreyGreen", s.Show());
	}

	[Fact]
	public void NeitherAPremiumTankNorTheLastOfItsTypeIsDeleted() {
		using Session s = new Session().Hangar();
		// In list order, widget 4 is the premium Pz.Kpfw. 35 (t) and widget 2 is the Panzerjager
		// I, the only tank of its type. Both deletions are refused with their own warnings.
		s.Run("call HangarControler.onTankPlantClick", "click GUITankPlant.widgets[4]", "call GUITankPlant.onDeleteTank");
		Assert.Contains("Canvas/DialogWarning/text \"A premium tank cannot be deleted.\"", s.Show());
		s.Run("click GUIDialogWarning.ok", "click GUITankPlant.widgets[2]", "call GUITankPlant.onDeleteTank");
		Assert.Contains("Canvas/DialogWarning/text \"The last tank of its type cannot be deleted.\"", s.Show());
	}

	[Fact]
	public void UpgradesLockAMaxedStatRefuseMaxedAndPremiumTanksAndNeedResources() {
		using Session s = new Session("--player", "Maria").Hangar();
		// For this player the selected REICH tank is fully upgraded. On the USSR the gun is
		// selected but armor is maxed, so its toggle is disabled and no level is shown. On the USA
		// the 200 price is red, and a resource shortage leads to the exchange tab, not the gold
		// tab.
		s.Run("click HangarControler.mainButton", "call HangarControler.onTankPlantClick", "call GUITankPlant.onUpgradeTank");
		Assert.Contains("Canvas/DialogWarning/text \"This tank is fully upgraded.\"", s.Show());
		s.Run("click GUIDialogWarning.ok", "click HangarControler.mainButton", "click GUIFlagsBottom.toggles[1]", "call HangarControler.onTankPlantClick", "call GUITankPlant.onUpgradeTank");
		string screen = s.Show();
		Assert.Contains("UPGRADE_TANK/gun [on]", screen);
		Assert.Contains("UPGRADE_TANK/armor [not interactable]", screen);
		Assert.DoesNotContain("levelArmorText", screen);
		s.Run("click HangarControler.mainButton", "click HangarControler.mainButton", "click GUIFlagsBottom.toggles[2]", "call HangarControler.onTankPlantClick", "call GUITankPlant.onUpgradeTank");
		Assert.Contains("UPGRADE_TANK/priceText \"200\" {FF0000}", s.Show());
		s.Run("click GUIUpgradeTank.upgradeButton", "click GUIDialog2Buttons.green");
		Assert.Contains("GOLD_OPERATIONS/exchangeTab [on]", s.Show());
	}

	[Fact]
	public void AdvancingNeedsFullXpAndTheNextTankResearched() {
		using Session s = new Session().Hangar();
		// Widget 1 has 40% xp, so 60% is missing and advancing is disabled. Widget 3, the Wespe,
		// lacks no xp, but its next tank is not researched. Widget 4 is premium and gets a warning
		// instead of the dialog.
		s.Run("call HangarControler.onTankPlantClick", "click GUITankPlant.widgets[1]", "call GUITankPlant.onIncreaseTank");
		Assert.Contains("DialogIncrease/notEnogh \"60% of the xp is missing\"", s.Show());
		Assert.Contains("DialogIncrease/increase [not interactable]", s.Show());
		s.Run("click GUIDialogIncrease.cancel", "click GUITankPlant.widgets[3]", "call GUITankPlant.onIncreaseTank");
		Assert.DoesNotContain("notEnogh", s.Show());
		Assert.Contains("DialogIncrease/nextTankWidget/notExplored \"Not researched\"", s.Show());
		Assert.Contains("DialogIncrease/increase [not interactable]", s.Show());
		s.Run("click GUIDialogIncrease.cancel", "click GUITankPlant.widgets[4]", "call GUITankPlant.onIncreaseTank");
		Assert.Contains("Canvas/DialogWarning/text \"A premium tank cannot be advanced.\"", s.Show());
	}

	[Fact]
	public void ResearchNeedsTheParentResearchedAndEnoughResources() {
		using Session s = new Session().Hangar();
		// On the USSR the T-34 widget is grey, and its page has no price block. Widget 2 costs
		// 2,000 against the USSR's 800 resources, so the price is red and confirming leads to the
		// exchange tab.
		s.Run("click GUIFlagsBottom.toggles[1]", "call HangarControler.onGeneralStaffClick");
		Assert.Contains("tanksTransform/ResearchWidget/nameText \"T-34\" {808080}", s.Show());
		s.Run("click GUIGeneralStaff.tanksTransform[4]");
		Assert.Contains("EXPLORE_TANK/nameText \"T-34\"", s.Show());
		Assert.DoesNotContain("EXPLORE_TANK/bottom", s.Show());
		s.Run("click HangarControler.mainButton", "click GUIGeneralStaff.tanksTransform[2]");
		Assert.Contains("EXPLORE_TANK/bottom/priceText \"2,000\" {FF0000}", s.Show());
		s.Run("click GUIExploreTank.bottom.Research", "click GUIDialog2Buttons.green");
		Assert.Contains("GOLD_OPERATIONS/exchangeTab [on]", s.Show());
	}

	[Fact]
	public void TheLaboratoryLocksByNationLevelAndAsksForGold() {
		using Session s = new Session("--player", "Maria").Hangar();
		// On this player's USA laboratory the skill needs nation level 3 and shows no buy block.
		// Tank widget 1 shows none either. Widget 0 costs 300 gold in red, and buying it asks for
		// gold.
		s.Run("click HangarControler.mainButton", "click GUIFlagsBottom.toggles[2]", "call HangarControler.onLaboratoryClick");
		Assert.Contains("SkillPanel/needNationLevel \"Needs nation level 3\"", s.Show());
		Assert.DoesNotContain("LABORATORY/bottom", s.Show());
		s.Run("click GUILaboratory.tankWidgets[1]");
		Assert.DoesNotContain("LABORATORY/bottom", s.Show());
		s.Run("click GUILaboratory.tankWidgets[0]");
		Assert.Contains("LABORATORY/bottom/priceText \"300\" {FF0000}", s.Show());
		s.Run("click GUILaboratory.bottom.Buy");
		Assert.Contains("Canvas/DialogGreyGreen/text \"Not enough gold.\"", s.Show());
	}

	[Fact]
	public void TheExchangeTakesOnlyDigitsAndNeedsAnAmountAndTheGold() {
		using Session s = new Session().Hangar();
		// Buy stays disabled for an empty or zero amount. 12a34567 keeps its digits, 1,234,567,
		// worth 123,456,700 resources at 100 per gold. The price is red above the 2,000 gold, yet
		// Buy is enabled, and the shortage is reported by a dialog only on exchanging.
		s.Run("call HangarControler.onResourcesClick");
		Assert.Contains("Exchange/Buy [not interactable]", s.Show());
		s.Run("set GUIExchangeTab.inputField.text 0");
		Assert.Contains("Exchange/Buy [not interactable]", s.Show());
		s.Run("set GUIExchangeTab.inputField.text 12a34567");
		string screen = s.Show();
		Assert.Contains("Exchange/inputField \"1,234,567\"", screen);
		Assert.Contains("Exchange/resText \"123,456,700\"", screen);
		Assert.Contains("Exchange/priceText \"1,234,567\" {FF0000}", screen);
		Assert.DoesNotContain("Exchange/Buy [not interactable]", screen);
		s.Run("click GUIExchangeTab.exButton");
		Assert.Contains("Canvas/DialogGreyGreen/text \"Not enough gold.\"", s.Show());
	}

	[Fact]
	public void PremiumPricesTurnRedWhenTheGoldIsShort() {
		using Session s = new Session("--player", "Maria").Hangar();
		// This player can pay the 100 of the first option, shown with no colour suffix, but not
		// the 500 of option 1, which is red. The account line shows 3 days left.
		s.Run("call HangarControler.onMainInfoClick");
		Assert.Contains("Premium/priceText \"100\"", s.Show());
		Assert.DoesNotContain("Premium/priceText \"100\" {", s.Show());
		s.Run("click GUIPremiumTab.toggles[1]");
		Assert.Contains("Premium/priceText \"500\" {FF0000}", s.Show());
		Assert.Contains("MainInfo/premiumText \"Premium account  3 d\" {FFC961}", s.Show());
	}

	[Fact]
	public void APlayerOutsideTheLeaderboardSeesTheirOwnPlaceBelowIt() {
		using Session s = new Session("--social", "fb").Hangar();
		s.Run("call HangarControler.onRatingClick");
		Assert.True(s.Shows("Leaderboard/userRating/placeText \"4\""));
		Assert.Contains("Leaderboard/userRating/ratingText \"900\"", s.Show());
		Assert.Equal(3, Regex.Matches(s.Show(), "content/PlayerRating/placeText").Count);
		s.Run("click GUIRatingPanel.userRating");
		Assert.Contains("ExternalEval window.open('https://www.facebook.com/2001','_blank')", s.output.ToString());
	}

	[Fact]
	public void OnlyTheSelectedNationsMapPulsesItsNextTarget() {
		using Session s = new Session().Hangar();
		// The map is opened for REICH, then for the USA. On the USA map Kiev stays FF000090 after
		// a 0.2 wait, unlike the pulsing REICH target.
		s.Run("call HangarControler.onSingleMapClick", "click HangarControler.mainButton", "click GUIFlagsBottom.toggles[2]", "call HangarControler.onSingleMapClick");
		string kiev = Regex.Match(s.Show(), "map/Kiev .*").Value;
		s.Run("wait 0.2");
		Assert.Equal("map/Kiev [sprite GUI/Map/Kiev] {FF000090}", kiev);
		Assert.Equal(kiev, Regex.Match(s.Show(), "map/Kiev .*").Value);
	}

	[Fact]
	public void FriendsThatArriveWhileTheHangarIsUpAreDrawnAfresh() {
		using Session s = new Session().Hangar();
		// answers counts friend-list replies. The list is first cleared and drawn empty, then
		// fetched twice. Each round waits for its reply and a drawn view; after 0.55 exactly one
		// view remains, so a redraw replaces the earlier views instead of adding to them.
		int answers = 0;
		Messages.instance.onSetFriends += () => answers++;
		Data.instance.friends.Clear();
		s.Run("call GUIFriends.init");
		Assert.Contains("HOME/Friends/noFriends \"None of your friends play yet.\"", s.Show());
		int views() => Regex.Matches(s.Show(), "HOME/Friends/container/FriendView/avaImage \\[texture").Count;
		for (int i = 1; i <= 2; i++) {
			Data.instance.friends.Clear();
			Game.instance.socialAPI.getAppFriends();
			Assert.True(s.Until(() => answers == i && views() > 0));
			s.Run("wait 0.55");
			Assert.Equal(1, views());
		}
		Assert.DoesNotContain("noFriends", s.Show());
	}

	[Fact]
	public void ASwitchedToggleClicksOnceOnSwitchingOn() {
		using Session s = new Session().Hangar();
		// Each command must add exactly one AudioSource.Play to the output. Switching a grouped
		// toggle on makes ToggleGroup.NotifyToggleOn turn the previous one off, and that fires its
		// onValueChanged(false) as well. A sound on every change would therefore play twice.
		void switches(params string[] commands) {
			foreach (string c in commands) {
				int clicks = Regex.Matches(s.output.ToString(), "AudioSource.Play").Count;
				s.Run(c);
				Assert.Equal(clicks + 1, Regex.Matches(s.output.ToString(), "AudioSource.Play").Count);
			}
		}
		switches("click GUIFlagsBottom.toggles[1]");
		s.Run("call HangarControler.onTankPlantClick");
		switches("click GUITankPlant.widgets[1]");
		s.Run("call GUITankPlant.onUpgradeTank");
		switches("click GUIUpgradeTank.toggleArmor");
		s.Run("click HangarControler.mainButton", "click HangarControler.mainButton", "call HangarControler.onLaboratoryClick");
		switches("click GUILaboratory.tankWidgets[0]", "click GUILaboratory.skillWidgets[1]");
		s.Run("click HangarControler.mainButton");
		s.Send("click GUIFriends.container[0]");
		Assert.True(s.Shows("Canvas/FriendTop/text"));
		switches("click GUIFriendInfo.toggles[2]");
	}

	[Fact]
	public void TheMainButtonGoesBackThroughScreensInTheOrderLastOpened() {
		using Session s = new Session().Hangar();
		// The order is Tank plant, General staff, then Tank plant again. Back returns to General
		// staff with the home icon, and the next back goes home, so the first Tank plant entry is
		// no longer in the back history.
		s.Run("call HangarControler.onTankPlantClick", "call HangarControler.onGeneralStaffClick", "call HangarControler.onTankPlantClick", "click HangarControler.mainButton");
		Assert.Contains("Canvas/StateName \"General staff\"", s.Show());
		Assert.Contains("MainButton/icon [sprite GUI/homeIcon]", s.Show());
		s.Run("click HangarControler.mainButton");
		Assert.Contains("HOME/TankPlantButton", s.Show());
	}

	[Fact]
	public void FacebookAndPhonePaymentsAnswerUnpaidAndFacebookIsCheckedAgain() {
		// On Facebook web the gold purchase answers unpaid. The request 254 1 must reach the
		// server twice within the wait of 5, and the received list is read under a lock on the
		// server object.
		using (Session s = new Session("--social", "fb").Hangar()) {
			s.Run("call HangarControler.onGoldClick", "click GUIGoldTab.Buy");
			Assert.Contains("FB.Canvas.Pay https://game.example/tg/fb/og-products/tg.gold.1.html: unpaid", s.output.ToString());
			Assert.True(s.Until(() => { lock (s.server) return s.server.received.Count(r => r == "254 1") == 2; }, 5));
		}
		// On Android, package 6 goes through OpenIAB as sku_20000_gold and also answers unpaid.
		using (Session s = new Session("--platform", "Android").Hangar()) {
			s.Run("call HangarControler.onGoldClick", "click GUIGoldTab.toggles[6]", "click GUIGoldTab.Buy");
			Assert.Contains("OpenIAB purchaseProduct sku_20000_gold: unpaid", s.output.ToString());
		}
	}

	[Fact]
	public void WithoutFriendsFacebookShowsTheTextAndInvitesByRequestOrOnPhonesByAppInvite() {
		// A Facebook player with no friends sees the no-friends text. On web Invite sends an app
		// request with its message; on Android it sends an app invite instead.
		using (Session s = new Session("--social", "fb").Hangar()) {
			Assert.Contains("HOME/Friends/noFriends \"None of your friends play yet.\"", s.Show());
			s.Run("click GUIFriends.InviteButton");
			Assert.Contains("FB.AppRequest \"Lets play with me!\"", s.output.ToString());
		}
		using (Session s = new Session("--social", "fb", "--platform", "Android").Hangar()) {
			s.Run("click GUIFriends.InviteButton");
			Assert.Contains("FB.Mobile.AppInvite https://fb.me/APP_LINK_ID", s.output.ToString());
		}
	}

	[Fact]
	public void ANewLevelSharedOnFacebookEarnsTheShareReward() {
		using Session s = new Session("--social", "fb").Hangar();
		// The new-level dialog is opened directly for campaign 2, the USA at level 2. Sharing it
		// on Facebook posts the link with the level text, and the share reward raises the gold to
		// 520.
		HangarControler.instance.onDialog("DialogNewLevel").GetComponent<GUIDialogNewLevel>().init(MainUser.campaigns[2]);
		s.Run("click GUIDialogNewLevel.share");
		Assert.Contains("FB.ShareLink https://fb.me/YOUR_APP_LINK_ID \"Tanks and Generals\" \"I have reached level 2 for the USA!\"", s.output.ToString());
		Assert.True(s.Shows("MainInfo/Gold/text \"520\""));
	}

	[Fact]
	public void OnAPhoneExitShowsAndQuits() {
		using Session s = new Session("--platform", "Android").Hangar();
		s.Run("click GUILeftMenu.ExitButton");
		Assert.True(Player.quit);
	}
}
