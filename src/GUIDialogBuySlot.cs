/*
 * A purchase dialog: buy sends server code 5 with the id of the selected campaign, then closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
public class GUIDialogBuySlot : MonoBehaviour {
	public Text price;
	// Use this for initialization
	public void buy(){
		ClickSound.play ();
		ServerAPI.mess255 (5, MainUser.campaigns [MainUser.selectedCampNum].id);
		close ();
	}

	public void close(){
		ClickSound.play ();
		Destroy (gameObject);
	}
}
