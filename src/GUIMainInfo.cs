/*
 * Shows the user's avatar, name and account status, where the status line gives the remaining
 * premium time or a base-account label. Avatar and name are set once at start; the status is
 * refreshed on each onUpdateUser message and also every 60 seconds from Update, so the countdown
 * keeps advancing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIMainInfo : MonoBehaviour
{
	public RawImage avatar;
	public Text text;
	public Text premiumText;
	float delta = 0;
	void Start ()
	{
		avatar.texture = MainUser.avaTex;
		text.text = MainUser.name;

		Messages.instance.onUpdateUser += onUpdateUser;
		onUpdateUser();
	}

	void Update()
	{
		delta += Time.deltaTime;
		if (delta > 60)
		{
			delta = 0;
			onUpdateUser();
		}
	}

	public void onUpdateUser()
	{
		try
		{
			// MainUser.premium is compared with Time.time, so it is treated as an end time on that
			// same clock.
			if (MainUser.premium - Time.time > 0)
			{
				double prem = MainUser.premium - Time.time;
				float premD = (float)(prem/(60*60*24));
				string t = Localization.instance.Get("premiumAccount");
				if (premD < 1)
				{
					// Under one day, hours round up: 5400 seconds left gives 1.5, shown as 2 h;
					// otherwise days round up, so 1.2 days shows 2 d.
					float hours = Mathf.Ceil((float)(prem % 86400/3600));
					t += " " + hours +" " + Localization.instance.Get("h");
				}else
				{
					t += "  " + Mathf.CeilToInt(premD) + " " + Localization.instance.Get("d");
				}
				premiumText.text = t;
				premiumText.color = Data.HexToColor("FFC961");
			}else
			{
				premiumText.text = Localization.instance.Get("baseAccount");
				premiumText.color = Data.HexToColor("879CA7");


			}
		}catch
		{
		}
	}

	void OnDestroy()
	{
		if (Messages.instance != null)
		{
			Messages.instance.onUpdateUser -= onUpdateUser;
		}
	}
}
