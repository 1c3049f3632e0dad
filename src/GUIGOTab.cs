/*
 * Tab header look: when selected it plays a click, hides the image and shows white text; when
 * deselected it restores the image and the 879CA7 text colour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GUIGOTab : MonoBehaviour {
	public Image image;
	public Text text;


	
	public void onChange(bool state){
		if(state){
			ClickSound.play();
			image.enabled = false;
			text.color = Color.white;
		} else {
			image.enabled = true;
			text.color = Data.HexToColor("879CA7");
		}
	}
}
