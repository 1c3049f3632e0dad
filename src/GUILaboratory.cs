/*
 * Runs the laboratory screen: a toggle group holding three skill widgets and three premium tank
 * widgets, one detail area for the selected widget, and a buy button. init fills the widgets from
 * the current campaign. onCheck records the selected widget and calls build to fill the detail
 * area. onBuy either opens a not-enough-funds dialog or sends a server request. Each campaign
 * update reruns init and then build, so both the widgets and the detail area are redrawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUILaboratory : MonoBehaviour {

	public GameObject bottom;
	public Text descrText;
	public Text priceText;
	public Image resImage;
	public Text buttonText;

	public GUILSkillPanel skillPanel;
	public GUILPremTankPanel tankPanel;
	public GUILSkillWidget[] skillWidgets;
	public GUILTankWidget[] tankWidgets;
	/// <summary>
	/// onCheck sets both from the active toggle's object. build and onBuy check skillWidget first,
	/// so it takes priority if both are set.
	/// </summary>
	GUILSkillWidget skillWidget;
	GUILTankWidget tankWidget;

	public void init() {
		Campaign camp = HangarControler.instance.currentCampaign; 
		// i is both the skill type and the slot number plus one. Premium tanks are chosen at level
		// i*2, so slot 0 gets level 2, slot 1 level 4 and slot 2 level 6.
		for(int i = 1; i <= 3; i++) {
			foreach(Skill s in camp.skills) {
				if(s.infoSkill.type == i) {
					skillWidgets[i - 1].init(s.infoSkill);
					break;
				}
			}
			// The first match wins. A slot with no matching tank keeps whatever it showed before.
			foreach(InfoTank t in Data.instance.infoTanks) {
				if(t.isPremium && t.level == i * 2 && t.campaign == MainUser.selectedCampNum + 1) {
					tankWidgets[i - 1].init(t);
					break;
				}
			}
		}
		// The loop only checks whether any toggle is on. If none is, the first skill widget's
		// toggle is turned on.
		bool empty = false;
		foreach (Toggle toggle in GetComponent<ToggleGroup>().ActiveToggles()) empty = true;
		if (!empty) skillWidgets[0].GetComponent<Toggle>().isOn = true;
	}

	void build() {
		if(skillWidget != null) {
			skillPanel.gameObject.SetActive(true);
			tankPanel.gameObject.SetActive(false);
			switch(skillWidget.infoSkill.type) {
			case 1: descrText.text = Localization.instance.Get("artilleryDESCR");	break;
			case 2: descrText.text = Localization.instance.Get("aviationDESCR");		break;
			case 3: descrText.text = Localization.instance.Get("repairDESCR");			break;
			}
			skillPanel.init(skillWidget.infoSkill);
			priceText.color = Color.white;
			// The null check covers a lookup that finds nothing; in that case the price text keeps
			// its previous value.
			InfoSkill next = Data.instance.getInfoSkill(skillWidget.infoSkill.parent);
			if(next != null) {
				priceText.text = Data.priceToFormat(next.gold);
				if(next.gold > HangarControler.instance.currentCampaign.money) priceText.color = Color.red;
			}
			// Skill prices use the resource sprite indexed by campaign type and are compared with
			// campaign money. The tank branch uses sprite 0 and compares with MainUser.gold.
			resImage.sprite = HangarControler.instance.resSprites[HangarControler.instance.currentCampaign.type];
			buttonText.text = Localization.instance.Get("upgrade");
			
			if(skillWidget.infoSkill.parent != 0) { // если максимальный уровень для скилла, то его отображать не надо
				bottom.SetActive(true);
				// The bar also stays hidden when the next skill level needs a higher campaign
				// level than the campaign has reached.
				if(next.needLevel > HangarControler.instance.currentCampaign.level) {
					bottom.SetActive(false);
				}
			} else {
				bottom.SetActive(false);
			}
		}
		else if (tankWidget != null) {
			skillPanel.gameObject.SetActive(false);
			tankPanel.gameObject.SetActive(true);
			descrText.text = Localization.instance.Get("premTankDESCR");
			tankPanel.init(tankWidget.infoTank);

			priceText.color = Color.white;
			priceText.text = tankWidget.infoTank.cost.ToString();
			resImage.sprite = HangarControler.instance.resSprites[0];
			buttonText.text = Localization.instance.Get("buy");
			if(tankWidget.infoTank.cost > MainUser.gold) priceText.color = Color.red;

			Tank cur = null;
			foreach(Tank t in HangarControler.instance.currentCampaign.tanks) {
				if(t.infoTank.isPremium) {
					cur = t;
				}
			}
			// Example: if the campaign owns a level 4 premium tank, the buy bar is hidden for the
			// level 2 and level 4 cards but shown for level 6.
			if(cur != null && cur.infoTank.level >= tankWidget.infoTank.level) {
				bottom.SetActive(false);
			} else {
				bottom.SetActive(true);
			}

			// Same table as the tank widget. A level 6 tank at campaign level 15 gives nl 20,
			// which is greater than 15, so the bar is hidden.
			int nl = 0;
			switch (tankWidget.infoTank.level) {
			case 2: nl = 1; break;
			case 4: nl = 10; break;
			case 6: nl = 20; break;
			}
			if(nl > HangarControler.instance.currentCampaign.level) {
				bottom.SetActive(false);
			}
		}

	}

	public void onCheck(bool state){
		if (state) {
			// Only the first active toggle is used.
			foreach (Toggle toggle in GetComponent<ToggleGroup>().ActiveToggles()) {
				skillWidget = toggle.gameObject.GetComponent<GUILSkillWidget>();
				tankWidget = toggle.gameObject.GetComponent<GUILTankWidget>();
				build();
				break;
			}
		}
	}

	public void onBuy() {
		ClickSound.play();
		if(skillWidget != null) {
			InfoSkill next = Data.instance.getInfoSkill(skillWidget.infoSkill.parent);
			// Funds are checked again here, because the bar can be shown with the price in either
			// colour.
			if(next.gold > HangarControler.instance.currentCampaign.money) {
				GameObject obj = HangarControler.instance.onDialog("DialogGreyGreen");
				GUIDialog2Buttons dialog = obj.GetComponent<GUIDialog2Buttons>();
				dialog.init(Localization.instance.Get("warning"),	Localization.instance.Get("noRes"),
				            Localization.instance.Get("cancel"),	Localization.instance.Get("buy"));
				dialog.grey.onClick.AddListener(dialog.close);
				dialog.green.onClick.AddListener(HangarControler.instance.onResourcesClick);
				dialog.green.onClick.AddListener(dialog.close);
			} else {
				// Nothing changes locally here; the screen is redrawn only when updateCampaign
				// runs.
				ServerAPI.buySkill(next.id, HangarControler.instance.currentCampaign.type);
			}
		}
		else if (tankWidget != null){
			if(tankWidget.infoTank.cost > MainUser.gold) {
				GameObject obj = HangarControler.instance.onDialog("DialogGreyGreen");
				GUIDialog2Buttons dialog = obj.GetComponent<GUIDialog2Buttons>();
				dialog.init(Localization.instance.Get("warning"),	Localization.instance.Get("noGold"),
				            Localization.instance.Get("cancel"),	Localization.instance.Get("buy"));
				dialog.grey.onClick.AddListener(dialog.close);
				dialog.green.onClick.AddListener(HangarControler.instance.onGoldClick);
				dialog.green.onClick.AddListener(dialog.close);
			} else {
				ServerAPI.mess255(10, tankWidget.infoTank.id);
			}
		}
	}

	// Use this for initialization
	void Start () {
		Messages.instance.onUpdateCampaign += updateCampaign;
	}
	
	void OnDestroy() {
		Messages.instance.onUpdateCampaign -= updateCampaign;
	}
	
	public void updateCampaign(Campaign camp) {
		init();
		build();
	}
}
