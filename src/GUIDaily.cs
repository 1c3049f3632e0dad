/*
 * Daily reward panel: init ticks the toggle for a 1-based day, and collecting sends a server
 * message and returns to the hangar.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIDaily : MonoBehaviour {
	public Toggle[] days;

	public void init(int day){
		days[day-1].isOn = true;
	}

	public void onCollect(){
		ClickSound.play();
		ServerAPI.mess254(3);
		HangarControler.instance.onBackClick();
	}
}
