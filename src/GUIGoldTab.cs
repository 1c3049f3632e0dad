/*
 * Gold purchase tab. init sets up every gold widget and selects the first. onCheck stores the
 * index and price text of the selected widget. onBuy starts the purchase for that index through
 * the channel of the platform: an in-app product on Android and iPhone, or a Facebook canvas
 * payment or VK order call in the web player. The Facebook callback flags a payment check with a 3
 * second timeout and sends a server message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GUIGoldTab : MonoBehaviour {
	public Toggle[] toggles;
	public ToggleGroup tGroup;
	public Text priceText;

	private int active;
	
	public void init(){
		foreach(Toggle t in toggles){
			t.GetComponent<GUIGoldWidget>().init();
		}
		toggles[0].isOn = true;
		// active is set directly because setting isOn may not call onCheck when the first toggle
		// was already on.
		active = toggles[0].gameObject.GetComponent<GUIGoldWidget>().index;
	}

	public void onCheck(bool state){
		if(state){
			ClickSound.play();
			foreach(Toggle toggle in tGroup.ActiveToggles()){
				active = toggle.gameObject.GetComponent<GUIGoldWidget>().index;
				priceText.text = toggle.gameObject.GetComponent<GUIGoldWidget>().priceText.text;
				break;
			}
		}
	}

	public void onBuy(){
		ClickSound.play();
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// A MainUser.id of 0 stops the purchase before any product is requested.
			if(MainUser.id == 0)return;
			// Indexes 1 to 7 map to product ids; any other value buys nothing.
			switch(active){
				case 1:OnePF.OpenIAB.purchaseProduct("sku_140_gold");break;
				case 2:OnePF.OpenIAB.purchaseProduct("sku_300_gold");break;
				case 3:OnePF.OpenIAB.purchaseProduct("sku_750_gold");break;
				case 4:OnePF.OpenIAB.purchaseProduct("sku_1600_gold");break;
				case 5:OnePF.OpenIAB.purchaseProduct("sku_3400_gold");break;
				case 6:OnePF.OpenIAB.purchaseProduct("sku_9000_gold");break;
				case 7:OnePF.OpenIAB.purchaseProduct("sku_20000_gold");break;
			}
		} else if(Application.isWebPlayer || Application.platform == RuntimePlatform.WebGLPlayer) {
			if(Game.instance == null || Game.instance.socialAPI == null) return;

			if(Game.instance.socialAPI.social == Social.FB) {
				// The product page address is built from the active index, so index 3 selects
				// product page 3.
				string url = "https://game.example/tg/fb/og-products/tg.gold."+active+".html";
				Facebook.Unity.FB.Canvas.Pay(
					url,
					"purchaseitem",
					1,
					null,
					null,
					null,
					null,
					null,
					fbPayCallback
					);
			} else if(Game.instance.socialAPI.social == Social.VK) {
				// Each index maps to a fixed argument for the page's Order function; other indexes
				// send nothing.
				switch(active){
					case 1:
						Application.ExternalCall("Order",3);
						break;
					case 2:
						Application.ExternalCall("Order",10);
						break;
					case 3:
						Application.ExternalCall("Order",25);
						break;
					case 4:
						Application.ExternalCall("Order",50);
						break;
					case 5:
						Application.ExternalCall("Order",100);
						break;
					case 6:
						Application.ExternalCall("Order",250);
						break;
					case 7:
						Application.ExternalCall("Order",500);
						break;
				}
			}
		}
	}

	/// <summary>
	/// Runs whatever the result, cancelled or failed payments included, since the response is not
	/// read.
	/// </summary>
	public void fbPayCallback(Facebook.Unity.IPayResult response) {
		Game.needCheckPayment = true;
		Game.timeoutCheckPayment = 3f;
		ServerAPI.mess254(1);
	}
}
