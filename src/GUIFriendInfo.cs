/*
 * Friend profile panel. init writes the friend's name and avatar into the friendInfo top bar, then
 * per-nation battles and win rates, totals, rating and place, and then lists the tanks of campaign
 * 1. build replaces the listed widgets with one per tank of the chosen campaign, non-premium tanks
 * first and premium tanks after. onCheck rebuilds the list for the nation of the first active
 * toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class GUIFriendInfo : MonoBehaviour {

	public Text[] nationsBattles;
	public Text [] nationsWins;
	public Text personalBattles;
	public Text personalWins;
	public Text personalRating;
	public Text personalPlace;

	private int battles;
	private int wins;

	public Friend friend;
	public Transform content;
	public GameObject TankWidget;
	public ToggleGroup groop;
	public Toggle[] toggles;

	/// <summary>
	/// Holds the widgets built for the current campaign so build can destroy them before the next
	/// list.
	/// </summary>
	public List<GameObject> widgets = new List<GameObject>();

	public void init(Friend f){
		friend = f;

		GUIFriendTop gft = HangarControler.instance.friendInfo.GetComponent<GUIFriendTop>();
		gft.text.text = friend.name;
		gft.avatar.texture = friend.texture;

		personalPlace.text = Data.priceToFormat(friend.place);


		battles = 0;
		wins = 0;
		for(int i = 0; i < friend.friendCampaigns.Count; i++){
			FriendCampaign cp = friend.friendCampaigns[i];
			int camBattles = cp.wins+cp.defeats;
			battles+=camBattles;
			wins+=cp.wins;
			// nationsBattles and nationsWins are indexed in campaign order and need at least as
			// many entries as friendCampaigns.
			nationsBattles[i].text = Data.priceToFormat(camBattles);
			// A zero count becomes 1 only after it is displayed, so the rate shows 0% instead of
			// dividing by zero; 3 wins in 4 battles shows 75%.
			if(camBattles == 0) camBattles = 1;
			nationsWins[i].text = Math.Round((float)cp.wins/(float)camBattles*100d,2)+"%";
		}

		personalBattles.text = Data.priceToFormat(battles);
		// The same guard applies to the totals, after the battle count has been written.
		if(battles == 0) battles =1;
		personalWins.text = Math.Round((float)wins/(float)battles*100d,2)+"%";
		personalRating.text = Data.priceToFormat(friend.rating);

		build(1);
	}

	private void build(int campType){
		foreach(GameObject g in widgets){
			Destroy(g);
		}
		widgets.Clear();
		// campType is 1-based, so campaign 1 reads friendCampaigns[0].
		foreach(FriendTank tank in friend.friendCampaigns[campType-1].friendTanks){
			if(!tank.infoTank.isPremium){
				GameObject g = Instantiate(TankWidget) as GameObject;
				g.transform.parent = content;
				g.transform.localScale = new Vector3(1f,1f,1f);
				g.GetComponent<GUITPTankWidget>().init(tank);
				// Removing the Toggle makes the listed widgets display-only.
				Destroy(g.GetComponent<Toggle>());
				widgets.Add(g);
			}
		}
		foreach(FriendTank tank in friend.friendCampaigns[campType-1].friendTanks){
			if(tank.infoTank.isPremium){
				GameObject g = Instantiate(TankWidget) as GameObject;
				g.transform.parent = content;
				g.transform.localScale = new Vector3(1f,1f,1f);
				g.GetComponent<GUITPTankWidget>().init(tank);
				Destroy(g.GetComponent<Toggle>());
				widgets.Add(g);
			}
		}
	}

	public void onCheck(bool state){
		if(state){
			foreach(Toggle toggle in groop.ActiveToggles()){
				// nation is passed as a 1-based campaign type, the same as build's argument.
				build(toggle.gameObject.GetComponent<GUIFlagCheck>().nation);
				break;
			}
		}
	}
}
