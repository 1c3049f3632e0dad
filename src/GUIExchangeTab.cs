/*
 * Gold-to-resource exchange tab. The input is stripped to digits, parsed as the gold price and
 * reformatted, and the resource amount shown is Data.moneyForGold times that price. The price
 * turns red whenever it exceeds the user's gold, and the onUpdateUser subscription made in Start
 * keeps that colour current. onBuy either sends the exchange for the current campaign's resource
 * type or opens a no-gold dialog leading to the gold screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class GUIExchangeTab : MonoBehaviour {
	public Text priceText;
	private int price;
	public Button exButton;
	public InputField inputField;
	public Text resText;
	public Image resImage;
	public Image resImage2;

	private Regex regex;

	void Start(){
		Messages.instance.onUpdateUser += onUserUpdate;
		// \D matches any non-digit, so "1,2a3" becomes "123".
		regex = new Regex(@"\D");
	}

	public void init(){
		exButton.interactable = false;
		resImage.sprite = resImage2.sprite =  HangarControler.instance.resSprites[HangarControler.instance.currentCampaign.type];
		inputField.text = string.Empty;
		resText.text = "0";
		priceText.text = "0";
	}

	void OnDestroy(){
		// Messages.instance may already be null when this object is destroyed.
		if(Messages.instance!=null)
			Messages.instance.onUpdateUser -= onUserUpdate;
	}

	public void onValueChange(){
		if(inputField.text != string.Empty){
			string digits = regex.Replace(inputField.text, string.Empty);
			Debug.Log(digits);
			// TryParse sets price to 0 when it fails, for example on digits that overflow int,
			// which disables the button below.
			int.TryParse(digits, out price);
			inputField.text = Data.priceToFormat(price);
			if(price <= 0){ 
				exButton.interactable = false;
				return;
			}
			// The resource amount is updated only for a positive price.
			resText.text = Data.priceToFormat(Data.moneyForGold * price);
			if(price > 0){
				exButton.interactable = true;
			}
			priceText.text = Data.priceToFormat(price);
			onUserUpdate();
		} else {
			// Clearing the field disables the button, but price and both texts keep their last
			// values.
			exButton.interactable = false;
		}
	}

	public void onBuy(){
		ClickSound.play();
		// onUserUpdate uses the same comparison, so a red price means this branch is taken.
		if(price > MainUser.gold){
			GameObject gdl = HangarControler.instance.onDialog("DialogGreyGreen");
			GUIDialog2Buttons g = gdl.GetComponent<GUIDialog2Buttons>();
			g.init(Localization.instance.Get("warning"),Localization.instance.Get("noGold"),Localization.instance.Get("cancel"),Localization.instance.Get("buy"));
			g.grey.onClick.AddListener(g.close);
			g.green.onClick.AddListener(HangarControler.instance.onGoldClick);
			g.green.onClick.AddListener(g.close);
		} else {
			ServerAPI.buyRes(HangarControler.instance.currentCampaign.type,price);
		}
	}
	
	public void onUserUpdate(){
		if (price > MainUser.gold) {
			priceText.color = Color.red;
		} else {
			priceText.color = Color.white;
		}
	}
}
