/*
 * Builds the friend list from Data.instance.friends. Start subscribes init to
 * Messages.instance.onSetFriends and draws it once, and OnDestroy unsubscribes. onInvite sends an
 * invite through Facebook, or on VK through the page.
 */
using UnityEngine;
using Facebook.Unity;

public class GUIFriends : MonoBehaviour {
	public GameObject FriendView;
	public Transform container;
	public GameObject noFrieands;
	// Use this for initialization
	void Start () {
		Messages.instance.onSetFriends += init;
		init();
	}

	void OnDestroy () {
		Messages.instance.onSetFriends -= init;
	}

	/// <summary>
	/// Draws the friend list afresh, at Start and whenever the server answers with the app friends.
	/// </summary>
	public void init () {
		// Destroy is deferred until the end of the frame, so removing the old views while looping
		// over the container is fine.
		foreach (Transform t in container) Destroy(t.gameObject);
		if (Data.instance.friends != null && Data.instance.friends.Count > 0) {
			noFrieands.SetActive(false);
			foreach (Friend f in Data.instance.friends) {
				GameObject go = (GameObject)Instantiate (FriendView);
				go.transform.parent = container;
				go.GetComponent<GUIFriendView>().init(f);
				// Reparenting through the parent property keeps the world transform, so the scale
				// is reset to 1 afterwards.
				go.transform.localScale = new Vector3(1f,1f,1f); 
			}
		}
		else{
			// A null or empty list shows the no-friends placeholder.
			noFrieands.SetActive(true);
		}
	}

	public void onInvite(){
		ClickSound.play();
		if(Game.instance.socialAPI.social == Social.FB){
			// On iOS and Android an app invite is used; elsewhere a Facebook request dialog is
			// opened.
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
				FB.Mobile.AppInvite(
					new System.Uri("https://fb.me/APP_LINK_ID"),
					new System.Uri("https://games.example/tg/img/FBimage.png"),
					null
					);
			}else{
				FB.AppRequest("Lets play with me!", null, null, null, null, string.Empty, string.Empty, null);
			}
		}else if(Game.instance.socialAPI.social == Social.VK){
			// VK invites only work in the web player, where they call the page's Invite JavaScript
			// function.
			if(Application.isWebPlayer){
				Application.ExternalCall("Invite");
			}
		}
	}
}
