/*
 * Lets the player pick gun or armor for the next upgrade of one tank and send it to the server.
 * init binds the tank and subscribes to campaign updates; build sets labels, price and toggle
 * states from the current levels; onCheck records the chosen stat, and onUpgrade either sends the
 * upgrade or, if the campaign lacks money, offers the resources screen. Each campaign update
 * rebuilds the view for the same tank.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GUIUpgradeTank : MonoBehaviour
{
	public Tank tank;
	public Text priceText;
	public Text priceGunText;
	public Text priceArmorText;
	public Text levelGunText;
	public Text levelArmorText;
	public Image resImage;
	public Image resImageGun;
	public Image resImageArmor;
	public Toggle toggleGun;
	public Toggle toggleArmor;
	public Button upgradeButton;
	/// <summary>
	/// 1 means gun and 2 means armor; this value is passed to ServerAPI.upgradeTank.
	/// </summary>
	int active = 1;

	public void init(Tank t)
	{
		tank = t;
		// Removing before adding keeps the handler registered once even if init is called
		// repeatedly.
		Messages.instance.onUpdateCampaign -= updateCampaign;
		Messages.instance.onUpdateCampaign += updateCampaign;
		toggleGun.isOn = true;
		build();
	}

	void build()
	{

		// Restores the one-selection-required mode and interactivity, so a view previously built
		// for a fully upgraded tank does not stay disabled.
		GetComponent<ToggleGroup>().allowSwitchOff = false;
		toggleGun.interactable = true;
		toggleArmor.interactable = true;
		upgradeButton.interactable = true;

		priceText.text = "0";
		priceText.color = Color.white;
		// Labels show the next level, one above the current one.
		levelGunText.text = Data.getRomeLevel(tank.damageLevel + 1);
		levelArmorText.text = Data.getRomeLevel(tank.hpLevel + 1);
		// Each stat caps at 3; the cost is shown, red when above the campaign's money, only while
		// at least one stat can still rise.
		if (tank.damageLevel < 3 || tank.hpLevel < 3)
		{
			priceText.text = Data.priceToFormat(tank.infoTank.upgradeCost);
			if (tank.infoTank.upgradeCost > tank.campaign.money)
			{
				priceText.color = Color.red;
			}
		}


		if (tank.damageLevel < 3 && tank.hpLevel >= 3)
		{
			levelArmorText.text = string.Empty;
			toggleGun.isOn = true;
			toggleArmor.interactable = false;
		}else
		if (tank.damageLevel >= 3 && tank.hpLevel < 3)
		{
			levelGunText.text = string.Empty;
			toggleArmor.isOn = true;
			toggleGun.interactable = false;
		}else
		if (tank.damageLevel >= 3 && tank.hpLevel >= 3)
		{

			levelGunText.text = levelArmorText.text = string.Empty;
			// Switch-off must be allowed first, or the group would keep one toggle on when both
			// are cleared.
			GetComponent<ToggleGroup>().allowSwitchOff = true;
			toggleGun.isOn = false;
			toggleArmor.isOn = false;
			toggleGun.interactable = false;
			toggleArmor.interactable = false;
			upgradeButton.interactable = false;
		}
		priceGunText.text = priceArmorText.text = Data.priceToFormat(tank.infoTank.upgradeCost);

		resImage.sprite = resImageGun.sprite = resImageArmor.sprite = HangarControler.instance.resSprites[tank.campaign.type];
	}

	public void onCheck(bool state)
	{
		if (state)
		{
			foreach(Toggle t in GetComponent<ToggleGroup>().ActiveToggles())
			{
				if (t.Equals(toggleGun))
				{
					active = 1;
				}else
				{
					active = 2;
				}
				break;
			}
		}
	}
	
	public void onClick()
	{
		ClickSound.play();
	}

	void OnDestroy()
	{
		Messages.instance.onUpdateCampaign -= updateCampaign;
	}

	public void updateCampaign(Campaign camp)
	{
		// The event's campaign is ignored; the stored tank's levels and money are read again.
		build();
	}

	public void onUpgrade()
	{
		ClickSound.play();
		if (tank.infoTank.upgradeCost <= tank.campaign.money)
		{
			ServerAPI.upgradeTank(tank.campaign.id, tank.id, (byte)active);
		}else
		{
			GameObject d = HangarControler.instance.onDialog("DialogGreyGreen");
			GUIDialog2Buttons dialog2 = d.GetComponent<GUIDialog2Buttons>();
			dialog2.init(Localization.instance.Get("warning"), Localization.instance.Get("noRes"),Localization.instance.Get("cancel"), Localization.instance.Get("buy"));
			dialog2.grey.onClick.AddListener(dialog2.close);
			dialog2.green.onClick.AddListener(HangarControler.instance.onResourcesClick);
			dialog2.green.onClick.AddListener(dialog2.close);
		}
	}
}
