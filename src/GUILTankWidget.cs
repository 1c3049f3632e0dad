/*
 * Draws one premium tank card: level, name, and an icon loaded from Resources by campaign name and
 * tank name. The background turns green when the campaign already has a premium tank of this level
 * or higher. A locked overlay appears when the campaign level is below the tank's requirement. It
 * redraws from the same InfoTank on each campaign update.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUILTankWidget : MonoBehaviour {

	public Text levelText;
	public Text nameText;
	public Sprite normalBGSprite, greenSprite;
	public Image tankSprite;
	public GameObject disable;
	public Text needNationLevel;

	public InfoTank infoTank;

	public void init(InfoTank tank){
		disable.SetActive(false);
		Image bgImage = GetComponent<Image>();
		infoTank = tank;
		levelText.text = Data.getRomeLevel(infoTank.level);
		nameText.text = infoTank.campaign == 2 && Localization.instance.language == "Russian" ? Localization.instance.Get(infoTank.name) : infoTank.name;
		string spritePath = "GUI/TanksIcons/" + Data.getCampName(infoTank.campaign) + "/" + infoTank.name;
		tankSprite.sprite = Resources.Load<Sprite>(spritePath);
		// If the campaign holds several premium tanks, the last one in the list decides the
		// background.
		Tank prem = null;
		foreach(Tank t in HangarControler.instance.currentCampaign.tanks) {
			if(t.infoTank.isPremium) {
				prem = t;
			}
		}
		if(prem != null) {
			if(prem.infoTank.level >= infoTank.level) bgImage.sprite = greenSprite;
			else bgImage.sprite = normalBGSprite;
		} else bgImage.sprite = normalBGSprite;

		// Required campaign level by tank level: level 2 needs 1, level 4 needs 10, level 6 needs
		// 20. Any other level needs 0, so it is never locked at campaign level 0 or above.
		int nl = 0;
		switch (infoTank.level) {
		case 2: nl = 1; break;
		case 4: nl = 10; break;
		case 6: nl = 20; break;
		}
		if(nl > HangarControler.instance.currentCampaign.level) {
			disable.SetActive(true);
			needNationLevel.text = Localization.instance.Get("needNationLevel").Replace("%1", nl.ToString());
		}
	}

	void Start () {
		Messages.instance.onUpdateCampaign += updateCampaign;
	}

	void OnDestroy() {
		Messages.instance.onUpdateCampaign -= updateCampaign;
	}

	public void updateCampaign(Campaign camp) {
		init(infoTank);
	}

	public void onClick(){ClickSound.play();}
}
