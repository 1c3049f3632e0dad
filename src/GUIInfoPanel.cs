/*
 * Shows the current campaign's level and its progress toward the next level, recomputed whenever
 * the hangar reports a campaign change, including once at start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class GUIInfoPanel : MonoBehaviour
{
	public GUIProgress progress;
	public Text text;

	void Start ()
	{
		HangarControler.instance.onChangeCampaign += onChangeCampaign;
		onChangeCampaign(HangarControler.instance.currentCampaign);
	}

	public void onChangeCampaign(Campaign campaign)
	{	
		
		// Any exception, such as from a null campaign or an unparsable table entry, is swallowed
		// before the text or bar is set.
		try
		{
			int exp = 0;
			int nextExp = 0;
			int level = campaign.level;
			float perc = 0;
			foreach (IDictionary i in Data.instance.expToLvl)
			{
				if (int.Parse(i["level"].ToString()) == level)
				{
					exp = int.Parse(i["xp"].ToString());
				}

				if (int.Parse(i["level"].ToString()) == level + 1)
				{
					nextExp = int.Parse(i["xp"].ToString());		
				}
			}

			// Progress is the share of the gap between this level's and the next level's xp
			// thresholds: with 1000 and 2000 and campaign xp 1500, perc is 0.5 and the bar gets
			// 50.
			perc = (float)(campaign.xp - exp) / (nextExp - exp);
			text.text = level.ToString();
			progress.init(perc * 100);
			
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
