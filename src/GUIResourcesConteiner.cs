using UnityEngine;
using UnityEngine.UI;

public class GUIResourcesConteiner : MonoBehaviour
{

	public Text text;
	public Image icon;
	// Use this for initialization
	void Start ()
	{
		HangarControler.instance.onChangeCampaign += onChangeCampaign;
		onChangeCampaign(HangarControler.instance.currentCampaign);
	}
	
	public void onChangeCampaign(Campaign campaign)
	{
		try
		{
			text.text = Data.priceToFormat(campaign.money);
			// The campaign type's enum value indexes resSprites, so that array must follow the
			// enum order.
			icon.sprite = HangarControler.instance.resSprites[(int)campaign.type];
		}catch
		{
		}	
	}

	void OnDestroy()
	{
		if (HangarControler.instance != null)
		{
			HangarControler.instance.onChangeCampaign -= onChangeCampaign;
		}
	}
}
