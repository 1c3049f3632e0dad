/*
 * One gold pack entry: it fills the description, bonus and price text for its 1-based index and
 * refills them on every language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIGoldWidget : MonoBehaviour {
	public string itemId;
	public int index;
	public Text descrText;
	public Text saleText;
	public Text priceText;

	public void init(){
		// Removing the handler first keeps repeated init calls from subscribing it twice.
		Localization.instance.onUpdateLanguage -= onUpdateLanguage;
		Localization.instance.onUpdateLanguage += onUpdateLanguage;
		onUpdateLanguage();
	}

	public void onUpdateLanguage(){
		// Index 0 leaves all texts untouched.
		if(index == 0) return;
		
		try {
			// Packs above 1 carry a bonus from goldSales[index-2]; index 3 shows mobileGolds[2]
			// with goldSales[1].
			if(index > 1){
				string gold = Data.priceToFormat(Data.mobileGolds[index-1]);
				string sale = Data.priceToFormat(Data.goldSales[index-2]);
				descrText.text = Localization.instance.Get("goldWBonus").Replace("%1",gold).Replace("%2",sale);
				saleText.text = sale;
			} else {
				string gold	= Data.priceToFormat(Data.mobileGolds[index-1]);
				descrText.text = Localization.instance.Get("goldWOBonus").Replace("%1",gold);
			}

			try {
				// The price comes from the iOS inventory when it is available, and any exception
				// falls back to the fixed mobilePrices entry.
				OnePF.SkuDetails sku = IOSIAP._inventory.GetSkuDetails(IOSIAP.SKU[index-1]);
				priceText.text = sku.PriceValue+" "+sku.CurrencyCode;
			} catch {
				priceText.text = Data.mobilePrices[index-1];
			}
		} catch {

		}
	}

	void OnDestroy(){
		Localization.instance.onUpdateLanguage -= onUpdateLanguage;
	}
	
}
