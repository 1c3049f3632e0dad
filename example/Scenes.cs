/*
 * Builds, in code, every scene and prefab the game loads, by registering builder functions with
 * Player: scene 0 makes the Game object and hands it to the sign-in callback, scene 1 the hangar
 * with its hidden screens, and scene 2 the battle field. Most objects come from Build's helpers,
 * where each setup lambda runs before Build fills the fields still null with child objects named
 * after them, so whatever a lambda assigns is kept. Prefab builders load other prefabs by their
 * registered paths.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The scenes and prefabs of the project, as its saved Unity scenes would hold them: scene 0 with
/// the Game object, the Hangar and the Battle.
/// </summary>
static class Scenes {
	/// <summary>
	/// The order of these three names is shared by every per-nation array built here (emblems,
	/// flags, battle and win texts, flag toggles), so index 0 is always the same nation.
	/// </summary>
	static readonly string[] nations = {"REICH", "USSR", "USA"};

	/// <summary>signIn plays the hosting page's part each time scene 0 loads.</summary>
	public static void Register(string serverIP, int serverPort, Action<Game> signIn) {
		// The lambda keeps the server address and sign-in, so every load of scene 0 rebuilds the
		// Game object and signs in again.
		Player.RegisterScene(0, "Start", () => Start(serverIP, serverPort, signIn));
		Player.RegisterScene(1, "Hangar", Hangar);
		Player.RegisterScene(2, "Battle", Battle);
		// Dialogs and widgets are prefabs, not scenes, so they are registered once beside the
		// three scenes.
		Dialogs();
		Widgets();
	}

	static void Start(string serverIP, int serverPort, Action<Game> signIn) {
		GameObject go = Obj("Game");
		Game game = go.AddComponent<Game>();
		// The socket's address is set right after it is added, before anything else on the object
		// runs.
		ServerSocket socket = go.AddComponent<ServerSocket>();
		socket.serverIP = serverIP;
		socket.serverPort = serverPort;
		go.AddComponent<Messages>();
		go.AddComponent<Data>();
		go.AddComponent<Localization>();
		go.AddComponent<VKApi>();
		go.AddComponent<FBApi>();
		go.AddComponent<AudioSource>();
		go.AddComponent<ClickSound>();
		// The loading screen's rectTransform is set in setup, so Build's filling leaves it as it
		// is.
		game.loading = Make<GUILoading>("Loading", go.transform, l => {
			l.rectTransform = l.GetComponent<RectTransform>();
			l.gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("GUI/loading");
		}).gameObject;
		Obj("Canvas");
		// The sign-in comes last, once every component of the Game object is in place.
		signIn(game);
	}

	static void Dialog<T>(string name, Action<T, Transform> build) where T : Component {
		// Each dialog is a root object at "Prefabs/GUI/Dialogs/" plus its name; build runs as the
		// setup, before Build fills the dialog's other unset fields.
		Prefab("Prefabs/GUI/Dialogs/" + name, () => Make<T>(name, null, d => build(d, d.transform)).gameObject);
	}

	static void Dialogs() {
		Dialog<GUIDialogProblems>("DialogInternetCon", (d, t) => { Label("noInternet", t); Btn("ok", t, d.onInternetOk, "ok"); });
		Dialog<GUIDialogProblems>("DialogDisconnect", (d, t) => { Label("disconnect", t); Btn("reconnect", t, d.onReconnect, "reconnect"); });
		Dialog<GUIDialogProblems>("DialogUpdate", (d, t) => { Label("needUpdate", t); Btn("update", t, d.onUpdate, "update"); });
		Dialog<GUIDialogProblems>("DialogRate", (d, t) => { Label("rateUs", t); Btn("rate", t, d.onRate, "rate"); Btn("cancel", t, d.onCancel, "cancel"); });
		// Both two-button dialogs share one builder; their buttons get no click handler here.
		foreach (string name in new[] {"DialogGreyGreen", "DialogGreyRed"}) {
			Dialog<GUIDialog2Buttons>(name, (d, t) => {
				d.grey = Btn("grey", t, null);
				d.greyText = Make<Text>("greyText", d.grey.transform);
				d.green = Btn("green", t, null);
				d.greenText = Make<Text>("greenText", d.green.transform);
			});
		}
		Dialog<GUIDialogWarning>("DialogWarning", (d, t) => Btn("ok", t, d.onOk, "ok"));
		Dialog<GUIDialogAddTank>("DialogAddTank", (d, t) => {
			ToggleGroup group = d.gameObject.AddComponent<ToggleGroup>();
			// Three tank toggles share one group; each calls the dialog's onCheck on any change
			// and the widget's own onClick only when switched on.
			d.widgets = Enumerable.Range(1, 3).Select(i => Tgl<GUITPTankWidget>("tank" + i, t, group, w => w.onClick, null, d.onCheck)).ToArray();
			// A bare tank description shows no star.
			foreach (GUITPTankWidget w in d.widgets) foreach (Image star in new[] {w.starGoldSprite, w.starFillSprite}) Hidden(star.gameObject);
			d.grey = Btn("cancel", t, d.close, "cancel");
			d.green = Btn("add", t, d.add, "add");
		});
		Dialog<GUIDialogBuySlot>("DialogBuySlot", (d, t) => { Label("buySlot", t); Btn("buy", t, d.buy, "buy"); Btn("cancel", t, d.close, "cancel"); });
		Dialog<GUIDialogIncrease>("DialogIncrease", (d, t) => {
			Label("increaseTank", t);
			// NotExplored runs as the setup, so the widget's notExploredText is a label rather
			// than a bare child object.
			d.nextTankWidget = Make<GUINextTankWidget>("nextTankWidget", t, NotExplored);
			d.increaseButton = Btn("increase", t, d.onIncrease, "increase");
			Btn("cancel", t, d.onCancel, "cancel");
		});
		Dialog<GUIDialogNewLevel>("DialogNewLevel", (d, t) => {
			// One hidden flag per nation, in the order of nations.
			d.images = nations.Select(n => Hidden(Img(n, t, "GUI/Flags/" + n).gameObject)).ToArray();
			Btn("ok", t, d.onOk, "ok");
			Btn("share", t, d.onShare, "share");
		});
	}

	/// <summary>
	/// Shared setup for both next-tank widgets: it sets notExploredText before Build's filling
	/// would make an empty child for it.
	/// </summary>
	static void NotExplored(GUINextTankWidget w) {
		w.notExploredText = Label("notExplored", w.transform).gameObject;
	}

	static void Widgets() {
		Prefab("Prefabs/GUI/TankWidget", () => Tgl<GUITPTankWidget>("TankWidget", null, null, w => w.onClick).gameObject);
		Prefab("Prefabs/GUI/AddTankWidget", () => Btn("AddTankWidget", null, null, "addTank").gameObject);
		// "loText" is listed as unset, so Build leaves that field null and the button's own
		// "buySlot" label is all the widget shows; BuySlotOrLevelWidget below gets a filled loText
		// instead.
		Prefab("Prefabs/GUI/BuySlotWidget", () => Add<GUITPLoWidget>(Btn("BuySlotWidget", null, null, "buySlot").gameObject, null, "loText").gameObject);
		Prefab("Prefabs/GUI/BuySlotOrLevelWidget", () => Add<GUITPLoWidget>(Btn("BuySlotOrLevelWidget", null, null).gameObject).gameObject);
		Prefab("Prefabs/GUI/ResearchWidget", () => Btn<GUIResearchWidget>("ResearchWidget", null, w => w.onClick).gameObject);
		Prefab("Prefabs/GUI/ResearchedWidget", () => Btn<GUIResearchedWidget>("ResearchedWidget", null, w => w.onClick).gameObject);
		Prefab("Prefabs/GUI/Arrow", () => Img("Arrow", null, "GUI/arrow").gameObject);
		Prefab("Prefabs/GUI/FriendView", () => Btn<GUIFriendView>("FriendView", null, v => v.onClick).gameObject);
		Prefab("Prefabs/GUI/PlayerRating", () => Btn<GUIRatingPlayer>("PlayerRating", null, r => r.onClick).gameObject);
		Prefab("Prefabs/Battle/Tank", () => Make<TankController>("Tank", null).gameObject);
		Prefab("Prefabs/GUI/DamageLabel", () => Make<GUIDamage>("DamageLabel", null, d => d.gameObject.AddComponent<Text>()).gameObject);
		// Every field of the health bar is set by hand, so nothing is left for Build to fill.
		Prefab("Prefabs/GUI/HPBar", () => Make<GUIHPBar>("HPBar", null, b => {
			Transform cont = Obj("cont", b.transform).transform;
			b.progress = Make<Scrollbar>("progress", cont);
			// The fill image sits under the scrollbar it belongs to.
			b.fillSprite = Img("fill", b.progress.transform, "GUI/hpFill");
			b.tankLabel = Make<Text>("tankLabel", cont);
			b.hpLabel = Make<Text>("hpLabel", cont);
			b.star = Obj("star", cont);
			b.starSprite = Img("starSprite", b.star.transform, "GUI/star");
			b.premStar = Img("premStar", cont, "GUI/premStar").gameObject;
			b.track = Hidden(Img("track", cont, "GUI/track").gameObject);
			b.damageLabel = Load("Prefabs/GUI/DamageLabel");
		}).gameObject);
		Prefab("Prefabs/GUI/Results", () => Make<GUIResultController>("Results", null, r => {
			r.nameR = Label("base", r.transform);
			r.wpnameR = Label("withPremium", r.transform);
			// Six result rows, named tank1 to tank6.
			r.tankResults = Enumerable.Range(1, 6).Select(i => Make<GUITankResultWidget>("tank" + i, r.transform)).ToArray();
			Btn("ok", r.transform, r.onOk, "ok");
		}).gameObject);
		Prefab("Prefabs/GUI/RegionResult", () => Make<GUIRegionResult>("RegionResult", null, r => {
			r.go = Obj("reward", r.transform);
			r.resImage = Make<Image>("resImage", r.go.transform);
			r.moneyLabel = Make<Text>("moneyLabel", r.go.transform);
			Btn("ok", r.transform, r.onOk, "ok");
		}).gameObject);
	}

	static void Hangar() {
		// The hangar's root is named "Canvas" and holds the HangarControler.
		Make<HangarControler>("Canvas", null, h => {
			Transform c = h.transform;
			h.home3D = Obj("Home3D", c);
			h.zavod = Make<HangarObject>("TankPlantBuilding", h.home3D.transform);
			// The tank plant's 3D view starts inactive; HOME's view is the one active.
			h.tankPlant3D = Obj("TankPlant3D", c, false);
			h.resSprites = new[] {"GoldIcon", "ReichIcon", "USSRIcon", "USAIcon", "FranceIcon", "UKIcon"}.Select(n => Resources.Load<Sprite>("GUI/ResIcons/" + n)).ToArray();
			Transform emblems = Obj("Emblems", c).transform, flags = Obj("Flags", c).transform;
			h.emblems = nations.Select(n => Hidden(Img(n, emblems, "GUI/Emblems/" + n).gameObject)).ToArray();
			h.flags = nations.Select(n => Hidden(Img(n, flags, "GUI/Flags/" + n).gameObject)).ToArray();
			// MainInfo's click goes to the hangar's handler, not to a method of GUIMainInfo.
			h.mainInfo = Btn<GUIMainInfo>("MainInfo", c, m => h.onMainInfoClick).gameObject;
			Btn<GUIGoldContainer>("Gold", h.mainInfo.transform, g => h.onGoldClick);
			Btn<GUIResourcesConteiner>("Resources", h.mainInfo.transform, r => h.onResourcesClick);
			Make<GUIInfoPanel>("Level", h.mainInfo.transform);
			h.friendInfo = Hidden(Make<GUIFriendTop>("FriendTop", c).gameObject);
			h.stateName = Hidden(Make<Text>("StateName", c).gameObject);
			Make<GUITopPanel>("TopPanel", c);
			// The left menu is built first, since the main button's setup needs it.
			GUILeftMenu menu = LeftMenu(h);
			h.mainButton = Btn<GUITPMainButton>("MainButton", c, b => b.onClick, b => b.leftMenu = menu);
			// icon and menuIcon were filled by Build when the button was made; the icon starts out
			// showing the menu sprite.
			h.mainButton.icon.sprite = h.mainButton.menuIcon;
			Btn<GUIBattleButton>("BattleButton", c, b => h.onBattle, b => {
				b.gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("GUI/BattleButton");
				b.rusSprite = Resources.Load<Sprite>("GUI/BattleButtonRU");
			});
			Make<FPSDisplay>("FPS", c);
			Btn<GUIFullScreen>("FullScreen", c, f => f.onClick, f => f.gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("GUI/fullscreen"));
			// statesGO holds HOME at index 0, then the other screens in the order Screens returns
			// them.
			h.statesGO = new[] {Home(h)}.Concat(Screens(h)).ToArray();
		});
	}

	static GameObject Home(HangarControler h) {
		GameObject home = Obj("HOME", h.transform);
		Transform t = home.transform;
		Btn("TankPlantButton", t, h.onTankPlantClick, "TANK_PLANT");
		Btn("GeneralStaffButton", t, h.onGeneralStaffClick, "GENERAL_STAFF");
		Btn("LaboratoryButton", t, h.onLaboratoryClick, "LABORATORY");
		Btn("RatingButton", t, h.onRatingClick, "ACHIEVEMENTS");
		Btn("MapButton", t, h.onSingleMapClick, "SINGLE_MAP");
		GUIFriends friends = Make<GUIFriends>("Friends", t, f => {
			f.FriendView = Load("Prefabs/GUI/FriendView");
			f.noFrieands = Label("noFriends", f.transform).gameObject;
		});
		// The invite button is added after GUIFriends is made, so it sits under the friends object
		// without being one of its fields.
		Btn("InviteButton", friends.transform, friends.onInvite, "invite");
		Make<GUIFlagsBottom>("FlagsBottom", t, f => {
			ToggleGroup group = f.gameObject.AddComponent<ToggleGroup>();
			// No flag starts on; the flags bottom's own onClick runs when a flag is switched on.
			f.toggles = nations.Select((n, i) => Flag(n, i, f.transform, group, false, f.setActive, fc => f.onClick)).ToArray();
		});
		return home;
	}

	/// <summary>
	/// A nation's flag toggle, on or off as saved, its image swapped by GUIFlagCheck; click's handler
	/// plays when it is switched on.
	/// </summary>
	static Toggle Flag(string n, int i, Transform parent, ToggleGroup group, bool on, UnityAction<bool> changed, Func<GUIFlagCheck, UnityAction> click) {
		// isOn is set before any handler of this method is added, so the saved state fires none of
		// them; the flag's image is synced by hand two lines further on.
		Toggle t = Tgl(n, parent, group);
		t.isOn = on;
		GUIFlagCheck check = Add<GUIFlagCheck>(t.gameObject, fc => {
			// nation counts from 1: the first name in nations is nation 1.
			fc.nation = i + 1;
			fc.defaultObject = Img("default", fc.transform, "GUI/Flags/" + n).gameObject;
			fc.checkObject = Img("checked", fc.transform, "GUI/Flags/" + n + "Checked").gameObject;
		});
		check.setActive(on);
		// On a change, the caller's handler runs first, then the image swap, then click's handler
		// if the toggle came on.
		foreach (UnityAction<bool> a in new[] {changed, check.setActive, OnSwitchOn(click(check))}) t.onValueChanged.AddListener(a);
		return t;
	}

	static GUILeftMenu LeftMenu(HangarControler h) {
		return Make<GUILeftMenu>("LeftMenu", h.transform, m => {
			// The menu starts 300 units to the left of its anchor.
			m.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300, 0);
			m.cap = Btn("cap", m.transform, m.show).gameObject.AddComponent<Image>();
			// The cap's click runs show first, then onCap, in the order the listeners were added.
			m.cap.GetComponent<Button>().onClick.AddListener(m.onCap);
			// GUILMSecondary also gets an Image, from Build's needs table.
			m.secondary = Make<GUILMSecondary>("Secondary", m.transform, s => {
				s.settings = Hidden(Make<GUILMSettings>("Settings", s.transform, q => {
					q.toggleGroup = Make<ToggleGroup>("Quality", q.transform);
					// One toggle per quality level, each labelled with the level's name and
					// reporting every change to onSettingChange.
					foreach (string name in QualitySettings.names) Label(name, Tgl(name, q.toggleGroup.transform, q.toggleGroup, q.onSettingChange).transform);
				}).gameObject);
				s.community = Hidden(Obj("Community", s.transform));
				Btn("Facebook", s.community.transform, s.onFbCommunity, "facebook");
				Btn("VK", s.community.transform, s.onVkCommunity, "vk");
			});
			Btn("SettingsButton", m.transform, m.secondary.onSettings, "settings");
			Btn("CommunityButton", m.transform, m.secondary.onCommunity, "community");
			m.exitButton = Btn("ExitButton", m.transform, h.onExit, "exit").gameObject;
		});
	}

	/// <summary>The hangar's screens other than HOME, each named as its state and hidden.</summary>
	static GameObject[] Screens(HangarControler h) {
		Transform c = h.transform;
		// Every screen is made from this array and then hidden; its order sets the indexes after
		// HOME in statesGO.
		return new Component[] {
			Make<GUITankPlant>("TANK_PLANT", c, p => {
				// The container object holds a ToggleGroup, so tank widgets placed under it can
				// switch each other off.
				p.tankWidgetsContainer = Make<ToggleGroup>("container", p.transform).transform;
				p.TankWidget = Load("Prefabs/GUI/TankWidget");
				p.AddTankWidget = Load("Prefabs/GUI/AddTankWidget");
				p.BuySlotWidget = Load("Prefabs/GUI/BuySlotWidget");
				p.BuySlotOrLevelWidget = Load("Prefabs/GUI/BuySlotOrLevelWidget");
				p.tankContainer = Make<TankContainer>("TankContainer", p.transform);
				Make<GUITPDrageble>("Drag", p.transform, d => {
					d.speed = 1;
					d.tankContainer = p.tankContainer.transform;
					// The drag command hands a PointerEventData with a horizontal delta to this
					// EventTrigger, which passes it to onGrag.
					EventTrigger.Entry drag = new EventTrigger.Entry { eventID = EventTriggerType.Drag };
					drag.callback.AddListener(d.onGrag);
					d.gameObject.AddComponent<EventTrigger>().triggers.Add(drag);
				});
				p.tpPanel = Make<GUITPPanel>("Panel", p.transform, tp => {
					tp.nextTankText = Label("nextTank", tp.transform).gameObject;
					tp.nextTankWidget = Btn<GUINextTankWidget>("nextTankWidget", tp.transform, w => tp.onNextTank, NotExplored);
				});
				Btn("Delete", p.transform, p.onDeleteTank, "delete");
				Btn("Upgrade", p.transform, p.onUpgradeTank, "upgrade");
				Btn("Increase", p.transform, p.onIncreaseTank, "increase");
			}),
			Make<GUIGeneralStaff>("GENERAL_STAFF", c, g => {
				g.ResearchedWidget = Load("Prefabs/GUI/ResearchedWidget");
				g.ResearchWidget = Load("Prefabs/GUI/ResearchWidget");
				g.Arrow = Load("Prefabs/GUI/Arrow");
			}),
			Make<GUILaboratory>("LABORATORY", c, l => {
				// Skill and premium tank toggles share one group, so switching any of the six on
				// switches the one on before it off.
				ToggleGroup group = l.gameObject.AddComponent<ToggleGroup>();
				l.skillWidgets = Enumerable.Range(1, 3).Select(i => Tgl<GUILSkillWidget>("skill" + i, l.transform, group, w => w.onClick, null, l.onCheck)).ToArray();
				l.tankWidgets = Enumerable.Range(1, 3).Select(i => Tgl<GUILTankWidget>("premiumTank" + i, l.transform, group, w => w.onClick, w => {
					w.gameObject.AddComponent<Image>();
					w.disable = Obj("disable", w.transform);
					w.needNationLevel = Make<Text>("needNationLevel", w.disable.transform);
				}, l.onCheck)).ToArray();
				l.skillPanel = Make<GUILSkillPanel>("SkillPanel", l.transform, s => {
					s.nextLevel = Obj("nextLevel", s.transform);
					s.nextPowerLabelText = Make<Text>("nextPowerLabelText", s.nextLevel.transform);
					s.nextCountText = Make<Text>("nextCountText", s.nextLevel.transform);
					s.nextPowerText = Make<Text>("nextPowerText", s.nextLevel.transform);
				});
				l.bottom = Obj("bottom", l.transform);
				l.priceText = Make<Text>("priceText", l.bottom.transform);
				l.resImage = Make<Image>("resImage", l.bottom.transform);
				// buttonText is the text inside the Buy button, not a separate label.
				l.buttonText = Make<Text>("buttonText", Btn("Buy", l.bottom.transform, l.onBuy).transform);
			}),
			Make<GUIRating>("ACHIEVEMENTS", c, r => {
				r.nationsBattles = nations.Select(n => Make<Text>(n + "Battles", r.transform)).ToArray();
				r.nationsWins = nations.Select(n => Make<Text>(n + "Wins", r.transform)).ToArray();
				Make<GUIRatingPanel>("Leaderboard", r.transform, p => {
					p.PlayerRating = Load("Prefabs/GUI/PlayerRating");
					p.userRating = Btn<GUIRatingPlayer>("userRating", p.transform, u => u.onClick);
				});
			}),
			Make<GUISingleMap>("SINGLE_MAP", c, m => {
				m.container = Obj("map", m.transform).transform;
				// The region list is read from Data.instance when the hangar is built, so it must
				// be loaded by then; each region gets an image named after it.
				foreach (CampRegion region in Data.instance.campRegions) Img(region.name, m.container, "GUI/Map/" + region.name);
				// Five flag sprites: the three nations, then FRANCE and UK.
				m.flagSprites = nations.Concat(new[] {"FRANCE", "UK"}).Select(n => Resources.Load<Sprite>("GUI/Flags/" + n)).ToArray();
				m.rewBlock = Obj("reward", m.transform);
				m.resImage = Make<Image>("resImage", m.rewBlock.transform);
				m.priceText = Make<Text>("priceText", m.rewBlock.transform);
				Btn("Attack", m.rewBlock.transform, m.onAttack, "attack");
				m.conText = Label("allConquered", m.transform).gameObject;
			}),
			Make<GUIGoldOperations>("GOLD_OPERATIONS", c, g => {
				ToggleGroup group = g.gameObject.AddComponent<ToggleGroup>();
				g.premiumGO = Hidden(PremiumTab(g).gameObject);
				g.goldGO = Hidden(GoldTab(g).gameObject);
				g.exchangeGO = Hidden(Make<GUIExchangeTab>("Exchange", g.transform, e => {
					e.inputField = Make<InputField>("inputField", e.transform);
					// The new text itself is dropped; onValueChange is called with no argument.
					e.inputField.onValueChanged.AddListener(text => e.onValueChange());
					e.exButton = Btn("Buy", e.transform, e.onBuy, "buy");
				}).gameObject);
				// The cast gives the tuple's second element a delegate type, so the other two
				// method groups convert to it.
				g.toggles = new[] {("premium", (UnityEngine.Events.UnityAction<bool>)g.onPremium), ("gold", g.onGold), ("exchange", g.onExchange)}.Select(tab => {
					Toggle t = Tgl(tab.Item1 + "Tab", g.transform, group, tab.Item2);
					// As GUIGOTab leaves a tab that is not selected.
					t.onValueChanged.AddListener(Add<GUIGOTab>(t.gameObject, b => (b.text = Label(tab.Item1, t.transform)).color = Data.HexToColor("879CA7")).onChange);
					return t;
				}).ToArray();
			}),
			Make<GUIUpgradeTank>("UPGRADE_TANK", c, u => {
				ToggleGroup group = u.gameObject.AddComponent<ToggleGroup>();
				// Each toggle reports every change to onCheck, and runs onClick only when switched
				// on.
				u.toggleGun = Tgl("gun", u.transform, group, u.onCheck, OnSwitchOn(u.onClick));
				u.toggleArmor = Tgl("armor", u.transform, group, u.onCheck, OnSwitchOn(u.onClick));
				u.levelGunText = Make<Text>("levelGunText", u.toggleGun.transform);
				u.priceGunText = Make<Text>("priceGunText", u.toggleGun.transform);
				u.resImageGun = Make<Image>("resImageGun", u.toggleGun.transform);
				u.levelArmorText = Make<Text>("levelArmorText", u.toggleArmor.transform);
				u.priceArmorText = Make<Text>("priceArmorText", u.toggleArmor.transform);
				u.resImageArmor = Make<Image>("resImageArmor", u.toggleArmor.transform);
				u.upgradeButton = Btn("Upgrade", u.transform, u.onUpgrade, "upgrade");
			}),
			Make<GUIExploreTank>("EXPLORE_TANK", c, e => {
				e.bottom = Obj("bottom", e.transform);
				e.priceText = Make<Text>("priceText", e.bottom.transform);
				e.resImage = Make<Image>("resImage", e.bottom.transform);
				Btn("Research", e.bottom.transform, e.onExplore, "research");
			}),
			Make<GUIDaily>("DAILY", c, d => {
				d.days = Enumerable.Range(1, 5).Select(i => {
					// The day toggles have no group, so each switches on and off on its own.
					Toggle t = Tgl("day" + i, d.transform, null);
					t.onValueChanged.AddListener(Add<GUIToggleClick>(t.gameObject).onCheckTank);
					return t;
				}).ToArray();
				Btn("Collect", d.transform, d.onCollect, "collect");
			}),
			Make<GUIFriendInfo>("FRIEND_INFO", c, f => {
				f.nationsBattles = nations.Select(n => Make<Text>(n + "Battles", f.transform)).ToArray();
				f.nationsWins = nations.Select(n => Make<Text>(n + "Wins", f.transform)).ToArray();
				f.TankWidget = Load("Prefabs/GUI/TankWidget");
				f.groop = f.gameObject.AddComponent<ToggleGroup>();
				// Only the first nation's flag starts on.
				f.toggles = nations.Select((n, i) => Flag(n, i, f.transform, f.groop, i == 0, f.onCheck, fc => fc.onClick)).ToArray();
			}),
		}.Select(s => Hidden(s.gameObject)).ToArray();
	}

	static GUIPremiumTab PremiumTab(GUIGoldOperations g) {
		return Make<GUIPremiumTab>("Premium", g.transform, p => {
			p.tGroup = p.gameObject.AddComponent<ToggleGroup>();
			// index counts from 1 in the order 1, 7, 30: the 30-day toggle has index 3.
			p.toggles = new[] {1, 7, 30}.Select((days, i) => {
				Toggle t = Tgl("days" + days, p.transform, p.tGroup, p.onCheck);
				Add<GUIPremiumButton>(t.gameObject).index = i + 1;
				Label("premium" + days, t.transform);
				return t;
			}).ToArray();
			Btn("Buy", p.transform, p.onBuy, "buy");
		});
	}

	static GUIGoldTab GoldTab(GUIGoldOperations g) {
		return Make<GUIGoldTab>("Gold", g.transform, p => {
			p.tGroup = p.gameObject.AddComponent<ToggleGroup>();
			p.toggles = Enumerable.Range(1, 7).Select(i => {
				Toggle t = Tgl("package" + i, p.transform, p.tGroup, p.onCheck);
				// Package i reads SKU entry i − 1, so building this tab needs at least seven SKUs.
				Add<GUIGoldWidget>(t.gameObject, w => { w.index = i; w.itemId = IOSIAP.SKU[i - 1]; });
				return t;
			}).ToArray();
			Btn("Buy", p.transform, p.onBuy, "buy");
		});
	}

	static void Battle() {
		// The camera is tagged so Camera.main finds it.
		Add<Camera>(Obj("Main Camera")).tag = "MainCamera";
		Make<BattleController>("Canvas", null, b => {
			Transform c = b.transform;
			b.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
			b.tankPrefab = Load("Prefabs/Battle/Tank");
			b.hpBarPrefab = Load("Prefabs/GUI/HPBar");
			// skillPanel is listed as unset so Build makes no empty panel for it; the shared panel
			// is assigned further on.
			Cells cells = Add<Cells>(Obj("Field", c), null, "skillPanel");
			b.field = cells.transform;
			// The server's field, a cell "x,y" where TankController places a tank standing on it.
			foreach (int x in Enumerable.Range(0, ServerBattle.width)) {
				foreach (int y in Enumerable.Range(0, ServerBattle.height)) {
					// Each cell's button sits at its coordinates times cellSize, so cell 2,3 lands
					// at (2 × cellSize, 3 × cellSize); the loop variables are fresh each pass, so
					// each button reports its own cell.
					Btn(x + "," + y, b.field, () => cells.onCellClick(x, y)).transform.localPosition = new Vector2(x, y) * TankController.cellSize;
				}
			}
			b.skillPanel = cells.skillPanel = Make<GUISkillPanel>("SkillPanel", c, p => {
				// The ToggleGroup is already there: Build adds it from its needs table before
				// running setup.
				ToggleGroup group = p.GetComponent<ToggleGroup>();
				p.cells = cells;
				p.widgets = new[] {"artillery", "aviation", "repair"}.Select(n => {
					Toggle t = Tgl(n, p.transform, group, p.onCheck);
					Add<GUIBattleSkillWidget>(t.gameObject);
					return t;
				}).ToArray();
				p.tankWidget = Add<GUIBPremTankWidget>(Tgl("premiumTank", p.transform, group, p.onCheck).gameObject, w => {
					w.go = Hidden(Obj("tank", w.transform));
					w.levelL = Make<Text>("levelL", w.go.transform);
					w.nameL = Make<Text>("nameL", w.go.transform);
					w.tankTexture = Make<Image>("tankTexture", w.go.transform);
				});
				// The cast lets the two method groups combine, so one click runs onButton and then
				// onBack.
				p.backButton = Hidden(Btn("Back", p.transform, (UnityAction)p.onButton + p.onBack, "back").gameObject);
			});
			b.timer = Make<GUITimer>("Timer", c);
			// Only the left avatar sets isLeft; the right one keeps the default.
			Make<GUIBattleAvatar>("LeftAvatar", c).isLeft = true;
			Make<GUIBattleAvatar>("RightAvatar", c);
			Btn("Skip", c, b.skipTurn, "skip");
		});
	}
}
