/*
 * Detail panel for one tank. init fills in the name, type, roman level, icon and stats. It shows
 * the price footer only when the tank is not yet explored but is the parent of some explored tank,
 * and colours the price red when the cost exceeds the current campaign's money. Start subscribes
 * to Messages so that init re-runs with the same tank after an explored tank or a campaign update.
 * onExplore either sends the explore request or opens a dialog leading to the resources screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIExploreTank : MonoBehaviour {
	
	public InfoTank infoTank;
	public Text topNameText;
	public Text nameText;
	public Text typeText;
	public Text levelText;
	public Image tankImage;
	public Text hpText;
	public Text damageText;
	public Text rangeText;
	public Text movesText;

	public GameObject bottom;
	public Text priceText;
	public Image resImage;

	public void init(InfoTank it){
		infoTank = it;
		// Only campaign 2 names are localized, and only in Russian; other names show as stored.
		nameText.text = topNameText.text = infoTank.campaign == 2 && Localization.instance.language == "Russian" ? Localization.instance.Get(infoTank.name) : infoTank.name;
		typeText.text = Localization.instance.Get(Data.getTankType(infoTank.type));
		levelText.text = Data.getRomeLevel(infoTank.level);
		// The icon is loaded from Resources under the campaign name and tank name; a missing
		// sprite gives null.
		string resourcePath = "GUI/TanksIcons/"+Data.getCampName(infoTank.campaign)+"/"+infoTank.name;
		tankImage.sprite = Resources.Load<Sprite>(resourcePath);
		hpText.text = infoTank.hp.ToString();
		damageText.text = infoTank.damage.ToString();
		rangeText.text = infoTank.range.ToString();
		movesText.text = infoTank.moves.ToString();
		bool explored = false;
		foreach(InfoTank e in MainUser.exploredTanks) {
			if(infoTank.id == e.id) explored = true;
		}
		bool canBuy = false;
		foreach(InfoTank e in MainUser.exploredTanks) {
			// A tank can be bought when some explored tank lists it as parent, that is, when it
			// comes next in that tank's line.
			if(infoTank.id == e.parent) canBuy = true;
		}
		if(canBuy && !explored){
			bottom.SetActive(true);
			priceText.text = Data.priceToFormat(infoTank.cost);
			resImage.sprite = HangarControler.instance.resSprites[HangarControler.instance.currentCampaign.type];
			priceText.color = Color.white;

			// A cost equal to the money stays white, which matches the <= check in onExplore.
			if(infoTank.cost  > HangarControler.instance.currentCampaign.money){
				priceText.color = Color.red;
			}
		} else {
			bottom.SetActive(false);
		}
	}

	void Start(){
		// These subscriptions must be removed in OnDestroy so Messages holds no handlers of
		// destroyed panels.
		Messages.instance.onExploreTank += exploretank;
		Messages.instance.onUpdateCampaign += updateCampaign;
	}

	void OnDestroy(){
		Messages.instance.onExploreTank -= exploretank;
		Messages.instance.onUpdateCampaign -= updateCampaign;
	}

	public void exploretank(){
		init(infoTank);
	}

	public void updateCampaign(Campaign camp){
		init(infoTank);
	}

	public void onExplore(){
		ClickSound.play();
		// Enough money sends the request; the panel refreshes through the onExploreTank event
		// rather than here.
		if(infoTank.cost  <= HangarControler.instance.currentCampaign.money){
			ServerAPI.mess255(4,infoTank.id);
		} else {
			GameObject gdl = HangarControler.instance.onDialog("DialogGreyGreen");
			GUIDialog2Buttons g = gdl.GetComponent<GUIDialog2Buttons>();
			g.init(Localization.instance.Get("warning"),Localization.instance.Get("noRes"),Localization.instance.Get("cancel"),Localization.instance.Get("buy"));
			g.grey.onClick.AddListener(g.close);
			g.green.onClick.AddListener(HangarControler.instance.onResourcesClick);
			g.green.onClick.AddListener(g.close);
		}
	}
}
