/*
 * A two-button dialog: init fills the title, the body and both captions, and close destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIDialog2Buttons : MonoBehaviour {
	public Text title;
	public Text text;
	public Button grey;
	public Text greyText;
	public Button green;
	public Text greenText;
	// Use this for initialization
	public void init(string name, string text, string greyText, string greenText) {
		// Any exception is discarded, so a missing label stops the assignments that follow it.
		try{
			title.text=name;
			this.text.text=text;
			this.greyText.text = greyText;
			this.greenText.text = greenText;
		}catch{}
	}
	
	public void close(){
		Destroy (gameObject);
	}
}
