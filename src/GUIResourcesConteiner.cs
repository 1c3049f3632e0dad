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
			// The campaign type indexes resSprites, so that array must follow the nation order.
			icon.sprite = HangarControler.instance.resSprites[campaign.type];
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
