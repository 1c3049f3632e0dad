/*
 * Fills a statistics screen with battle counts and win percentages for each campaign, plus the
 * user's totals, rating and place. init asks the server for ratings when none are cached. When the
 * onRating message arrives, onRating finds the user's 1-based position in the list and refreshes
 * the place text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIRating : MonoBehaviour
{
	public Text[] nationsBattles;
	public Text[] nationsWins;
	public Text personalBattles;
	public Text personalWins;
	public Text personalRating;
	public Text personalPlace;

	private int battles;
	private int wins;

	void Start ()
	{
        Messages.instance.onRating += onRating;
	}

	public void init(){
		if(MainUser.userRatings == null){
            ServerAPI.mess254(2);
		}
		personalPlace.text = Data.priceToFormat(MainUser.ratingPlace);

        
		battles = 0;
		wins = 0;
        // nationsBattles and nationsWins need at least one entry per campaign, because they are
        // indexed by the campaign's position.
        for(int i=0; i<MainUser.campaigns.Count; i++)
        {
            Campaign camp = MainUser.campaigns[i];
            int camBattles = camp.wins + camp.defeats;
            battles += camBattles;
			wins += camp.wins;
			nationsBattles[i].text = Data.priceToFormat(camBattles);
			// A zero count becomes 1 only after it has been displayed, so the percentage shows 0%
			// instead of dividing by zero; for example, 7 wins out of 9 battles gives 77.78%.
			if(camBattles ==0){
				camBattles=1;
			}
			nationsWins[i].text = (System.Math.Round((float)camp.wins/(float)camBattles*100d,2))+"%";
		}
		personalBattles.text = Data.priceToFormat(battles);
		if(battles == 0){
			battles = 1;
		}
		personalWins.text = (System.Math.Round((float)wins/(float)battles*100d,2))+"%";

		personalRating.text = Data.priceToFormat(MainUser.rating);
	}

	public void onRating() {
		var place = 0;
		foreach(UserRating ui in MainUser.userRatings){
			place++;
			if(ui.id == MainUser.id){
				MainUser.ratingPlace = place;
				break;
			}
		}
		personalPlace.text = Data.priceToFormat(MainUser.ratingPlace);
	}

    private void OnDestroy()
    {
        Messages.instance.onRating -= onRating;
    }
}
