/*
 * Switches between the gold, premium and exchange tabs: each toggle handler shows its panel and
 * reinitialises it when turned on, and hides it when turned off.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIGoldOperations : MonoBehaviour {
	public GameObject goldGO;
	public GameObject premiumGO;
	public GameObject exchangeGO;
	public Toggle[] toggles;

	public void init(int state){
		// state is 1-based. A toggle that is already on is first switched off, so setting it on is
		// a change and its handler can run again.
		if(toggles[state-1].isOn){
			toggles[state-1].isOn = false;
		}
		toggles[state-1].isOn = true;
	}

	public void onPremium(bool state){
		if(state) {
			premiumGO.SetActive(true);
			premiumGO.GetComponent<GUIPremiumTab>().init();
		} else {
			premiumGO.SetActive(false);
		}
	}
	public void onGold(bool state){
		if(state) {
			goldGO.SetActive(true);
			goldGO.GetComponent<GUIGoldTab>().init();
		} else {
			goldGO.SetActive(false);
		}
	}
	public void onExchange(bool state){
		if(state) {
			exchangeGO.SetActive(true);
			exchangeGO.GetComponent<GUIExchangeTab>().init();
		} else {
			exchangeGO.SetActive(false);
		}
	}
}
