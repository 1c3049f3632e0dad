/*
 * Buttons of a problem dialog. They quit the app, restart from scene 0 after removing the object
 * named Game, open the store page for the platform, or offer rating.
 */
using UnityEngine;

public class GUIDialogProblems : MonoBehaviour {

	public void onInternetOk() {
		ClickSound.play();
		Application.Quit();
	}

	public void onReconnect(){
		ClickSound.play();
		// Destroying Game before loading scene 0 lets the scene start without that object.
		Destroy(GameObject.Find("Game"));
		Application.LoadLevel(0);
	}

	public void onUpdate(){
		ClickSound.play();
		// On platforms other than Android and iPhone this button opens nothing.
		if (Application.platform == RuntimePlatform.Android) {
			
			Application.OpenURL("market://details?id=com.example.tanksandgenerals");
			
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_STORE_ID");
			
		}
	}

	public void onRate(){
		ClickSound.play();
		if (Application.platform == RuntimePlatform.Android) {
			
			Application.OpenURL("market://details?id=com.example.tanksandgenerals");
			
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_STORE_ID");
			
		} else if(Game.instance.socialAPI.social == Social.FB) {
			Application.OpenURL("https://www.facebook.com/games/manage");
		}

		// The dialog closes whatever the platform, and onCancel plays the click sound again.
		onCancel();
	}

	
	public void onCancel(){
		ClickSound.play();
		Destroy(gameObject);
	}
}
