/*
 * Plays the click sound when a toggle turns on, not when it turns off.
 */
using UnityEngine;

public class GUIToggleClick : MonoBehaviour {

	public void onCheckTank(bool state){
		if(state){
			ClickSound.play();
		}
	}
}
