/*
 * Builds the leaderboard from MainUser.userRatings, either at Start when the list is already
 * cached or each time the onRating message fires. init assigns 1-based places and creates one row
 * prefab per entry under content.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIRatingPanel : MonoBehaviour {

	public GameObject PlayerRating;
	public Transform content;
	public GUIRatingPlayer userRating;

	void Start () {
        Messages.instance.onRating += init;
        if (MainUser.userRatings!=null)
        {
            init();
        }
    }

	public void init(){
        List<UserRating> userRatings = MainUser.userRatings;
        //set user rating
        if (userRatings[userRatings.Count-1].rating > MainUser.rating){
			this.userRating.gameObject.SetActive(true);
            for (int i=0; i<userRatings.Count; i++) {
                userRatings[i].place = i+1;
            }
			UserRating userRating = new UserRating();
			userRating.place = MainUser.ratingPlace;
			userRating.social = MainUser.social;
			userRating.socialId = MainUser.socialId;
			userRating.rating = MainUser.rating;
			userRating.id = MainUser.id;
			this.userRating.init(userRating);
		}else{
			userRating.gameObject.SetActive(false);

            //sort ratings
            userRatings.Sort(delegate(UserRating info1, UserRating info2) {
                return info2.rating.CompareTo(info1.rating);
            });

            for (int i = 0; i < userRatings.Count; i++)
            {
                userRatings[i].place = i + 1;
            }
        }

		foreach(UserRating i in userRatings){
			GameObject obj = (GameObject)Instantiate(PlayerRating);
			obj.transform.parent = content;

            obj.GetComponent<GUIRatingPlayer>().init(i);
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
        }
	}

    private void OnDestroy()
    {
        Messages.instance.onRating -= init;
    }
}
