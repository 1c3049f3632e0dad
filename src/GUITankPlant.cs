/*
 * Builds the tank list for one campaign and routes actions on the selected tank. initTanks creates
 * regular tank widgets, then premium ones, then empty add-tank slots and slot-purchase widgets;
 * init then reselects a tank, and toggle changes flow through onCheckTank into selectTank, which
 * updates the panel, model container and xp bar and remembers the tank for the delete, upgrade and
 * increase handlers. Every onUpdateCampaign message rebuilds the whole list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GUITankPlant : MonoBehaviour
{
	public Transform tankWidgetsContainer;
	public GameObject TankWidget;
	public GameObject BuySlotWidget;
	public GameObject AddTankWidget;
	public GameObject BuySlotOrLevelWidget;
	public TankContainer tankContainer;
	public GUITPPanel tpPanel;
	public GUIProgress tankXpProgress;
	public List<GameObject> widgets = new List<GameObject>();
	public Campaign campaign;
	/// <summary>
	/// Price of the next slot, set by initTanks and checked against gold in onBuySlot.
	/// </summary>
	int priceSlot;

	bool oldC;
	/// <summary>
	/// Last selected tank; the action handlers assume a selection has been made.
	/// </summary>
	Tank tank;
	
	void Start ()
	{
		Messages.instance.onUpdateCampaign += updateCampaign;
	}

	void OnDestroy()
	{
		Messages.instance.onUpdateCampaign -= updateCampaign;
	}
	
	public void init(Campaign ccampaign)
	{
		// The previous selection is kept only if the same tank object appears in the new
		// campaign's list; otherwise the first widget, which is a tank widget whenever tanks
		// exist, is selected.
		oldC = false;
		campaign = ccampaign;
		initTanks();
		foreach(Tank t in campaign.tanks)
		{
			if (t == tank)
			{
				oldC = true;
			}
		}

		if (campaign.tanks.Count > 0)
		{
			if (oldC)
			{
				selectTank(tank.id);
			}else
			{
				selectTank(widgets[0].GetComponent<GUITPTankWidget>().tank.id);
			}
		}
	}

	void selectTank(long id)
	{
		foreach(Tank t in campaign.tanks)
		{
			if (t.id == id)
			{
				foreach(GameObject go in widgets)
				{
					GUITPTankWidget widget = go.GetComponent<GUITPTankWidget>();
					// Buy and add-tank widgets have no GUITPTankWidget, hence the null check.
					if (widget != null && widget.tank.id == id)
					{
						widget.playSound = false;
						// Switching the toggle on fires onCheckTank, which re-enters selectTank;
						// the repeated isOn assignment no longer changes the value, so the nesting
						// stops there.
						widget.gameObject.GetComponent<Toggle>().isOn = true;
						break;
					}
				}

				tpPanel.setTank(t);
				tankContainer.setTank(t);
				if (t.infoTank.isPremium)
				{
					tankXpProgress.init(100);
				}else
				{
					// Non-premium bar is xp over the tank's required xp, e.g. 300 of 1200 gives
					// 25; premium tanks always show 100.
					tankXpProgress.init((float)t.xp/(float)t.infoTank.xp*100);
				}
				tank = t;
				break;
			}
		}

	}

	void initTanks()
	{
		foreach(GameObject g in widgets)
		{
			// Every previous widget is destroyed so repeated calls do not pile up duplicates.
			Destroy(g);
		}
		widgets.Clear();

		foreach(Tank t in campaign.tanks)
		{
			//добавляем обычные
			if (!t.infoTank.isPremium)
			{
				GameObject GO = Instantiate(TankWidget) as GameObject;
				// Setting parent this way keeps world scale, so local scale is reset to 1
				// afterwards.
				GO.transform.parent = tankWidgetsContainer;
				GO.transform.localScale = new Vector3(1f,1f,1f);
				GO.GetComponent<GUITPTankWidget>().init(t);
				GO.GetComponent<Toggle>().onValueChanged.AddListener(onCheckTank);
				widgets.Add(GO);
			}
		}


		//обычные закончились

		int numberTanks = widgets.Count;

		foreach(Tank t in campaign.tanks)
		{
			//добавляем премиумные
			if (t.infoTank.isPremium)
			{
				GameObject GO = Instantiate(TankWidget) as GameObject;
				GO.transform.parent = tankWidgetsContainer;
				GO.transform.localScale = new Vector3(1f,1f,1f);
				GO.GetComponent<GUITPTankWidget>().init(t);
				GO.GetComponent<Toggle>().onValueChanged.AddListener(onCheckTank);
				widgets.Add(GO);
			}
		}

		//закончились преимумные
		for(int i = numberTanks; i < campaign.slots; i++)
		{
			numberTanks++;
			GameObject GO = Instantiate(AddTankWidget) as GameObject;
			GO.transform.parent = tankWidgetsContainer;
			GO.transform.localScale = new Vector3(1f,1f,1f);
			GO.GetComponent<Button>().onClick.AddListener(onBuyTank);
			widgets.Add(GO);
		}

		// numberWidget picks the slot price and how many level widgets appear: 0 gives levels 10
		// and 20, 1 gives only 20, 2 gives none, and 3 or more adds no purchase widgets at all;
		// each case below 3 ends with one buy-slot widget.
		int numberWidget = numberTanks - 3;
		if (numberWidget < 3)
		{
			priceSlot = Data.slotPrices[numberWidget];
			GameObject WW = null;
			for(int i = numberWidget; i < 2; i++)
			{
				WW = Instantiate(BuySlotOrLevelWidget) as GameObject;
				WW.transform.parent = tankWidgetsContainer;
				WW.transform.localScale = new Vector3(1f,1f,1f);
				WW.GetComponent<Button>().onClick.AddListener(onBuySlot);
				GUITPLoWidget loWidget = WW.GetComponent<GUITPLoWidget>();
				loWidget.price = priceSlot;
				loWidget.level = (i == 0 ? 10 : 20);
				loWidget.onUpdateLanguage();
				widgets.Add(WW);
			}
			WW = Instantiate(BuySlotWidget) as GameObject;
			WW.transform.parent = tankWidgetsContainer;
			WW.transform.localScale = new Vector3(1f,1f,1f);
			WW.GetComponent<Button>().onClick.AddListener(onBuySlot);
			GUITPLoWidget priceWidget = WW.GetComponent<GUITPLoWidget>();
			priceWidget.price = priceSlot;
			priceWidget.onUpdateLanguage();
			widgets.Add(WW);
		}

	}

	void OnClick()
	{
		ClickSound.play();
	}

	public void onCheckTank(bool state)
	{
		// Reacting only to a toggle turning on ignores the matching off event from the previously
		// selected toggle; the first active toggle in the group supplies the tank.
		if (state)
		{
			foreach(Toggle t in tankWidgetsContainer.GetComponent<ToggleGroup>().ActiveToggles())
			{
				selectTank(t.gameObject.GetComponent<GUITPTankWidget>().tank.id);
				break;
			}
		}
	}


	public void onBuyTank()
	{
		ClickSound.play();
		HangarControler.instance.onDialog("DialogAddTank").GetComponent<GUIDialogAddTank>().init(campaign.type);
	}

	public void onBuySlot()
	{
		ClickSound.play();
		// Without enough gold, the dialog offers the gold purchase screen instead of the slot
		// purchase dialog.
		if (priceSlot > MainUser.gold)
		{
			GameObject d = HangarControler.instance.onDialog("DialogGreyGreen");
			GUIDialog2Buttons dialog2 = d.GetComponent<GUIDialog2Buttons>();
			dialog2.init(Localization.instance.Get("warning"), Localization.instance.Get("noGold"),Localization.instance.Get("cancel"), Localization.instance.Get("buy"));
			dialog2.grey.onClick.AddListener(dialog2.close);
			dialog2.green.onClick.AddListener(HangarControler.instance.onGoldClick);
			dialog2.green.onClick.AddListener(dialog2.close);
		}else
		{
			GUIDialogBuySlot d = HangarControler.instance.onDialog("DialogBuySlot").GetComponent<GUIDialogBuySlot>();
			d.price.text = Data.priceToFormat(priceSlot);
		}
	}

	public void onDeleteTank()
	{
		ClickSound.play();
		if (tank.infoTank.isPremium)
		{
			HangarControler.instance.onDialog("DialogWarning").GetComponent<GUIDialogWarning>().text.text = Localization.instance.Get("cantDeletePremTank");
		}else
		{
			// Counts non-premium tanks of the same type in the campaign; deletion is only offered
			// if more than one remains, so at least one of that type is kept.
			int numberTanks = 0;
			foreach(Tank t in tank.campaign.tanks)
			{
				if (t.infoTank.type == tank.infoTank.type && !t.infoTank.isPremium)
				{
					numberTanks++;
				}
			}

			if (numberTanks > 1)
			{
				GameObject d = HangarControler.instance.onDialog("DialogGreyRed");
				GUIDialog2Buttons dialog2 = d.GetComponent<GUIDialog2Buttons>();
				dialog2.init(Localization.instance.Get("warning"), Localization.instance.Get("wantToDeleteTank"),Localization.instance.Get("cancel"), Localization.instance.Get("delete"));
				dialog2.grey.onClick.AddListener(dialog2.close);
				dialog2.green.onClick.AddListener(deleteTank);
				dialog2.green.onClick.AddListener(dialog2.close);
			}else
			{
				HangarControler.instance.onDialog("DialogWarning").GetComponent<GUIDialogWarning>().text.text = Localization.instance.Get("cantDeleteTank");
			}
		}
	}
	public void deleteTank()
	{
		ClickSound.play();
		// Sends the current tank's id to the server through mess255; the list is rebuilt when the
		// next campaign update arrives.
		ServerAPI.mess255(2,tank.id);
	}

	public void onUpgradeTank()
	{
		ClickSound.play();
		// GUIUpgradeTank treats 3 as the cap for each stat, so a sum of 6 means both damage and hp
		// are fully upgraded.
		int levels = tank.damageLevel + tank.hpLevel;
		if (tank.infoTank.isPremium)
		{
			HangarControler.instance.onDialog("DialogWarning").GetComponent<GUIDialogWarning>().text.text = Localization.instance.Get("cantUpgradePremTank");
		}else
		if (levels < 6)
		{
			HangarControler.instance.onUpgradeTank(tank);
		}else
		{
			HangarControler.instance.onDialog("DialogWarning").GetComponent<GUIDialogWarning>().text.text = Localization.instance.Get("cantUpgradeTank");
		}
	}

	public void onIncreaseTank()
	{
		ClickSound.play();
		if (tank.infoTank.isPremium)
		{
			HangarControler.instance.onDialog("DialogWarning").GetComponent<GUIDialogWarning>().text.text = Localization.instance.Get("cantIncreasePremTank");
		}else
		if (tank.infoTank.parent != 0)
		{
			HangarControler.instance.onDialog("DialogIncrease").GetComponent<GUIDialogIncrease>().init(tank);
		}else
		{
			HangarControler.instance.onDialog("DialogWarning").GetComponent<GUIDialogWarning>().text.text = Localization.instance.Get("cantIncreaseFinalTank");
		}
	}

	public void updateCampaign(Campaign campaign)
	{
		init(campaign);
		
	}
}
