/*
 * Displays one leaderboard row and opens the player's social profile when clicked. Avatars load
 * asynchronously: init subscribes onUserAvatarLoaded to the matching API component on the Game
 * object. The handler accepts only callbacks for this row's id and unsubscribes once a texture
 * arrives, and OnDestroy removes any subscription that is still left.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIRatingPlayer : MonoBehaviour
{
	public RawImage avaImage;

	public Text placeText;
	public Text ratingText;

	public UserRating userRating;

	/// <summary>
	/// Fills one leaderboard row; the current user is highlighted and uses the cached avatar,
	/// others load avatars from Facebook or VK.
	/// </summary>
	public void init(UserRating ur)
	{
		userRating = ur;
        placeText.text = Data.priceToFormat(userRating.place);
        ratingText.text = Data.priceToFormat(userRating.rating);
        // The match needs both the network and the id, so the same id on a different network
        // counts as another user.
        if (userRating.socialId == MainUser.socialId && userRating.social == MainUser.social)
        {
            placeText.color = ratingText.color = Data.HexToColor("FFC854");
            avaImage.texture = MainUser.avaTex;
        }
        else if (userRating.social == (int)Social.FB){
            FBApi api = Game.instance.gameObject.GetComponent<FBApi>();
            // Every row subscribes to the same shared event, so each handler sees every loaded
            // avatar and has to filter by id.
            api.onAvatarLoaded += onUserAvatarLoaded;
            api.getAvatar(userRating.socialId, 100);
		}
		else if(userRating.social == (int)Social.VK){
			VKApi api = Game.instance.gameObject.GetComponent<VKApi>();
			api.onAvatarLoaded += onUserAvatarLoaded;
			api.getAvatar(userRating.socialId);
		}
	}

    public void onClick()
    {
        ClickSound.play();
        if (userRating.social == (int)Social.FB)
        {
			// In the web player, the profile opens in a new browser tab through evaluated
			// JavaScript; on other platforms OpenURL hands it to the system.
			if(Application.isWebPlayer){
				string url = "https://www.facebook.com/" + userRating.socialId;
				Application.ExternalEval("window.open('" + url + "','_blank')");
			}else{
            	Application.OpenURL("https://www.facebook.com/" + userRating.socialId);
			}
        }
		else if(userRating.social == (int)Social.VK){
			if(Application.isWebPlayer){
				string url = "https://vk.com/id" + userRating.socialId;
				Application.ExternalEval("window.open('" + url + "','_blank')");
			}else{
				Application.OpenURL("https://vk.com/id" + userRating.socialId);
			}
		}
    }

    public void onUserAvatarLoaded(long userId, Texture2D texture, string name)
    {
		// A null texture leaves the subscription in place, so a later callback for this id can
		// still fill the image.
		if (userId == userRating.socialId && texture != null) {
			avaImage.texture = texture;
			if (userRating.social == (int)Social.FB) {
				var api = Game.instance.gameObject.GetComponent<FBApi> ();
				api.onAvatarLoaded -= onUserAvatarLoaded;
			} else if (userRating.social == (int)Social.VK) {
				var api = Game.instance.gameObject.GetComponent<VKApi> ();
				api.onAvatarLoaded -= onUserAvatarLoaded;
			}
		}
    }

	void OnDestroy()
	{
		// The null check skips the cleanup when the game object is already gone.
		if (Game.instance != null) {
			Game.instance.gameObject.GetComponent<FBApi> ().onAvatarLoaded -= onUserAvatarLoaded;
			Game.instance.gameObject.GetComponent<VKApi> ().onAvatarLoaded -= onUserAvatarLoaded;
		}
	}
}
