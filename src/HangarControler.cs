/*
 * Runs the hangar scene through one static instance. It holds the selected campaign, switches
 * which screen object is visible, and keeps a back stack of opened screens. Each screen handler
 * pushes a state, shows the object whose name equals the enum name, then calls that screen's init.
 * Campaign selection and matching server updates both go out through onChangeCampaign, which also
 * swaps the emblem and flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Each name must exactly match a GameObject name in statesGO, because changeState compares the
/// enum name with the object name.
/// </summary>
enum GUIHangarState {HOME, TANK_PLANT, GENERAL_STAFF, LABORATORY, ACHIEVEMENTS, SINGLE_MAP, GOLD_OPERATIONS, PREMIUM, UPGRADE_TANK, EXPLORE_TANK, DAILY, FRIEND_INFO}

public class HangarControler : MonoBehaviour {

	public static HangarControler instance;
	public GUITPMainButton mainButton;

	public GameObject home3D;
	public GameObject tankPlant3D;
	public GameObject mainInfo, friendInfo;
	public GameObject stateName;
	public GameObject[] statesGO;
	public Dictionary<string, GameObject> array;
	/// <summary>
	/// Back stack of opened screens, newest last. HOME is never pushed; an empty stack means home.
	/// </summary>
	List<GUIHangarState> states = new List<GUIHangarState>();
	GUIHangarState currentState;
	HangarState3D currentState3D;
	public Campaign currentCampaign;
	public int currentCampaignNum;
	public GameObject[] emblems;
	public GameObject[] flags;
	public Sprite[] resSprites;
	public static Campaign newLevelCamp;
	public HangarObject zavod;

	public delegate void changeCampaignDelegate(Campaign campaign);
	public event changeCampaignDelegate onChangeCampaign;

	void Start(){
		// A second hangar object destroys itself, so subscriptions and startup dialogs run once
		// per live instance.
		if (instance == null) {
			instance = this;
			// подписки на события в Message
			onChangeCampaign += onCampaignChange;
			Messages.instance.onSetCampaigns += setCampaigns;
			Messages.instance.onUpdateCampaign += updateCampaign;

			// Campaigns that are already loaded are applied now; otherwise setCampaigns runs when
			// the onSetCampaigns message arrives.
			if (MainUser.campaigns != null && MainUser.campaigns.Count > 0) {
				setCampaigns();
			}

			// On a web build with the VK social setting, the rate dialog is skipped. Elsewhere it
			// appears after more than 10 counted battles, and isRated is set to 1 so it shows only
			// once.
			if((Application.platform == RuntimePlatform.WebGLPlayer || Application.isWebPlayer) && Game.instance.socialAPI.social == Social.VK){}
			else{
				if(PlayerPrefs.GetInt("battles") > 10 && PlayerPrefs.GetInt("isRated") == 0) {
					onDialog("DialogRate");
					PlayerPrefs.SetInt("isRated", 1); PlayerPrefs.Save();
				}
			}

			// The static field is cleared after its dialog opens, so each stored campaign produces
			// one dialog.
			if(newLevelCamp != null) {
				GameObject obj = onDialog("DialogNewLevel");
				GUIDialogNewLevel dialog = obj.GetComponent<GUIDialogNewLevel>();
				dialog.init(newLevelCamp);
				newLevelCamp = null;
			}

		} else {
			Destroy(gameObject);
		}
	}


	public void onCampaignChange(Campaign campaign) {
		// Campaign types are one-based, so type 1 turns on emblems[0] and flags[0]. All emblems
		// and flags are turned off first.
		int i = campaign.type-1;
		foreach (GameObject g in emblems) {
			g.SetActive(false);
		}
		foreach (GameObject g in flags) {
			g.SetActive(false);
		}
		emblems[i].SetActive(true);
		flags[i].SetActive(true);
	}

	public void setCampaigns() {
		selectCampaign(MainUser.selectedCampNum);
	}

	/// <summary>
	/// campNum indexes MainUser.campaigns and is also written back to MainUser.selectedCampNum, so
	/// screens that read that static field see the same choice.
	/// </summary>
	public void selectCampaign(int campNum) {
		currentCampaign = MainUser.campaigns[campNum];
		currentCampaignNum = campNum;
		MainUser.selectedCampNum = campNum;
		if(onChangeCampaign!=null) onChangeCampaign.Invoke(currentCampaign);
	}

	public void updateCampaign(Campaign campaign) {
		// Updates for any other campaign object are ignored.
		if (campaign == currentCampaign) onChangeCampaign.Invoke(currentCampaign);
	}
	
	void OnDestroy() {
		onChangeCampaign -= onCampaignChange;
		if (Messages.instance != null) {
			Messages.instance.onSetCampaigns -= setCampaigns;
			Messages.instance.onUpdateCampaign -= updateCampaign;
		}
		// Clearing the static lets a newly loaded hangar become the instance; a second hangar that
		// destroyed itself leaves the first one in place.
		if (instance == this) instance = null;
	}

	// buttons
	public void onBattle() {
		ClickSound.play();
		// The battle counter that controls the rate dialog only goes up on Android.
		if(Application.platform == RuntimePlatform.Android) {
			PlayerPrefs.SetInt("battles", PlayerPrefs.GetInt("battles") + 1);
			PlayerPrefs.Save();
		}
		ServerAPI.mess255(7, currentCampaign.type);
	}

	public void onTankPlantClick() {
		// Every screen handler follows the same pattern: push the state, show it, then find the
		// object with the same name and call its own init.
		ClickSound.play();
		addState(GUIHangarState.TANK_PLANT);
		changeState(GUIHangarState.TANK_PLANT);
		foreach (GameObject g in statesGO) {
			if(g.name == "TANK_PLANT") {
				g.GetComponent<GUITankPlant>().init(MainUser.campaigns[MainUser.selectedCampNum]);
				break;
			}
		}
	}

	public void onGeneralStaffClick() {
		ClickSound.play();
		addState(GUIHangarState.GENERAL_STAFF);
		changeState(GUIHangarState.GENERAL_STAFF);
		foreach (GameObject g in statesGO) {
			if(g.name == "GENERAL_STAFF") {
				g.GetComponent<GUIGeneralStaff>().init();
				break;
			}
		}
	}

	public void onLaboratoryClick() {
		ClickSound.play();
		addState(GUIHangarState.LABORATORY);
		changeState(GUIHangarState.LABORATORY);
		foreach (GameObject g in statesGO) {
			if(g.name == "LABORATORY") {
				g.GetComponent<GUILaboratory>().init();
				break;
			}
		}
	}

	public void onUpgradeTank(Tank t) {
		ClickSound.play();
		addState(GUIHangarState.UPGRADE_TANK);
		changeState(GUIHangarState.UPGRADE_TANK);
		foreach (GameObject g in statesGO) {
			if(g.name == "UPGRADE_TANK") {
				g.GetComponent<GUIUpgradeTank>().init(t);
				break;
			}
		}
	}

	public void onExploreTank(InfoTank t) {
		ClickSound.play();
		addState(GUIHangarState.EXPLORE_TANK);
		changeState(GUIHangarState.EXPLORE_TANK);
		foreach (GameObject g in statesGO) {
			if(g.name == "EXPLORE_TANK") {
				g.GetComponent<GUIExploreTank>().init(t);
				break;
			}
		}
	}

	/// <summary>
	/// onMainInfoClick, onGoldClick and onResourcesClick all open the GOLD_OPERATIONS screen,
	/// passing 1, 2 or 3 to its init.
	/// </summary>
	public void onMainInfoClick() {
		ClickSound.play();
		addState(GUIHangarState.GOLD_OPERATIONS);
		changeState(GUIHangarState.GOLD_OPERATIONS);
		foreach (GameObject g in statesGO) {
			if(g.name == "GOLD_OPERATIONS") {
				g.GetComponent<GUIGoldOperations>().init(1);
				break;
			}
		}
	}

	public void onSingleMapClick() {
		ClickSound.play();
		addState(GUIHangarState.SINGLE_MAP);
		changeState(GUIHangarState.SINGLE_MAP);
		foreach (GameObject g in statesGO) {
			if(g.name == "SINGLE_MAP") {
				g.GetComponent<GUISingleMap>().init();
				break;
			}
		}
	}

	public void onGoldClick() {
		ClickSound.play();
		addState(GUIHangarState.GOLD_OPERATIONS);
		changeState(GUIHangarState.GOLD_OPERATIONS);
		foreach (GameObject g in statesGO) {
			if(g.name == "GOLD_OPERATIONS") {
				g.GetComponent<GUIGoldOperations>().init(2);
				break;
			}
		}
	}

	public void onResourcesClick() {
		ClickSound.play();
		addState(GUIHangarState.GOLD_OPERATIONS);
		changeState(GUIHangarState.GOLD_OPERATIONS);
		foreach (GameObject g in statesGO) {
			if(g.name == "GOLD_OPERATIONS") {
				g.GetComponent<GUIGoldOperations>().init(3);
				break;
			}
		}
	}

	public void onRatingClick() {
		ClickSound.play();
		addState(GUIHangarState.ACHIEVEMENTS);
		changeState(GUIHangarState.ACHIEVEMENTS);
		foreach (GameObject g in statesGO) {
			if(g.name == "ACHIEVEMENTS") {
				g.GetComponent<GUIRating>().init();
				break;
			}
		}
	}

	public void onFriensInfo(Friend friend) {
		// This handler and onDaily play no click sound, unlike the other screen handlers.
		addState(GUIHangarState.FRIEND_INFO);
		changeState(GUIHangarState.FRIEND_INFO);
		foreach (GameObject g in statesGO) {
			if(g.name == "FRIEND_INFO") {
				g.GetComponent<GUIFriendInfo>().init(friend);
				break;
			}
		}
	}

	public void onDaily(int day) {
		addState(GUIHangarState.DAILY);
		changeState(GUIHangarState.DAILY);
		foreach (GameObject g in statesGO) {
			if(g.name == "DAILY") {
				g.GetComponent<GUIDaily>().init(day);
				break;
			}
		}
	}

	public void onBackClick() {
		// Example: the stack [LABORATORY, GOLD_OPERATIONS] pops to [LABORATORY]. That screen is
		// shown and the button is set to HOME, because one entry remains.
		if(states.Count > 0) states.RemoveAt(states.Count - 1);
		if(states.Count == 0) {
			changeState(GUIHangarState.HOME);
			mainButton.setState(MainButtonState.MENU);
		} else {
			changeState(states[states.Count - 1]);
			if(states.Count > 1) mainButton.setState(MainButtonState.BACK);
			else mainButton.setState(MainButtonState.HOME);
		}
	}

	public GameObject onDialog(string dialog) {
		// The prefab is placed under this object with unit scale, zero anchored position and zero
		// size delta, so it fills its anchor area. The caller receives the instance and wires its
		// buttons.
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/Dialogs/" + dialog));
		obj.transform.parent = transform;
		obj.transform.localScale = new Vector3(1f, 1f, 1f);
		obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		obj.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
		return obj;
	}

	public void onExit() {
		ClickSound.play();
		Application.Quit();
	}

	// показать окно
	void changeState(GUIHangarState state) {
		foreach (GameObject g in statesGO) {
			// Objects whose name equals the state's enum name are shown, and every other object is
			// hidden in the same pass.
			if(g.name == System.Enum.GetName(typeof(GUIHangarState), state)) {
				g.SetActive(true);
				// HOME and GOLD_OPERATIONS show the main info bar and reset the factory object's
				// hover with OnPointerExit(null). FRIEND_INFO shows the friend bar. Every other
				// state shows its localized screen name.
				if(state == GUIHangarState.HOME || state == GUIHangarState.GOLD_OPERATIONS) {
					zavod.OnPointerExit(null);
					mainInfo.SetActive(true);
					friendInfo.SetActive(false);
					stateName.SetActive(false);
				} else if(state == GUIHangarState.FRIEND_INFO){
					mainInfo.SetActive(false);
					friendInfo.SetActive(true);
					stateName.SetActive(false);
				} else {
					mainInfo.SetActive(false);
					friendInfo.SetActive(false);
					stateName.SetActive(true);
					stateName.GetComponent<Text>().text = Localization.instance.Get(g.name);
				}
				// The 3D scenery only changes for TANK_PLANT and HOME; other screens keep
				// whichever scenery was shown last.
				if(g.name == "TANK_PLANT") {
					tankPlant3D.SetActive(true);
					home3D.SetActive(false);
				} else if(g.name == "HOME") {
					tankPlant3D.SetActive(false);
					home3D.SetActive(true);
				}
			}
			else {
				g.SetActive(false);
			}
		}
	}
	// добавить окно в очередь
	void addState(GUIHangarState state) {
		// Removing first keeps each state in the stack at most once and moves a reopened screen to
		// the top: [A, B] plus A gives [B, A].
		states.Remove(state);
		states.Add(state);
		if(states.Count > 1) mainButton.setState(MainButtonState.BACK);
		else mainButton.setState(MainButtonState.HOME);
	}
}
