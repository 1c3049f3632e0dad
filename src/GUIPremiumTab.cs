/*
 * Lets the player pick a premium option by toggle and buy it with gold. The selected button's
 * index is one-based, so index 1 reads premiumPrices[0]. The price turns red when it exceeds the
 * user's gold and is checked again on every user update.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIPremiumTab : MonoBehaviour {

	public Toggle[] toggles;
	public ToggleGroup tGroup;
	public Text priceText;

	int active;

	// Use this for initialization
	void Start () {
		Messages.instance.onUpdateUser += onUserUpdate;
	}

	void OnDestroy() {
		// The null check lets destruction go ahead when no Messages instance exists.
		if (Messages.instance != null) {
			Messages.instance.onUpdateUser -= onUserUpdate;
		}
	}

	public void onUserUpdate() {
		if(Data.premiumPrices[active -1] > MainUser.gold) priceText.color = Color.red;
		else priceText.color = Color.white;
	}

	/// <summary>
	/// init must run before onUserUpdate or onBuy, because active starts at 0 and both read index
	/// active - 1.
	/// </summary>
	public void init(){
		toggles[0].isOn = true;
		active = toggles[0].gameObject.GetComponent<GUIPremiumButton> ().index;
	}

	public void onCheck(bool state){
		if (state) {
			ClickSound.play();
			foreach (var toggle in tGroup.ActiveToggles()) {
				active = toggle.gameObject.GetComponent<GUIPremiumButton>().index;
				int s = Data.premiumPrices[active -1];
				priceText.text = Data.priceToFormat(s);
				onUserUpdate();
				break;
			}
		}
	}

	public void onBuy(){
		ClickSound.play();
		if (Data.premiumPrices[active - 1] > MainUser.gold) {
			GameObject obj = HangarControler.instance.onDialog("DialogGreyGreen");
			GUIDialog2Buttons dialog = obj.GetComponent<GUIDialog2Buttons>();
			dialog.init(Localization.instance.Get("warning"),	Localization.instance.Get("noGold"),
			            Localization.instance.Get("cancel"),	Localization.instance.Get("buy"));
			dialog.grey.onClick.AddListener(dialog.close);
			dialog.green.onClick.AddListener(HangarControler.instance.onGoldClick);
			dialog.green.onClick.AddListener(dialog.close);
		} else {
			// Enough gold is the only check before the request is sent; the price colour is not
			// used.
			ServerAPI.mess255(6, active);
		}
	}
}
