/*
 * A turn countdown: Update counts down and shows the state text and the seconds left, and onTurn
 * restarts it at 20 seconds with a new type.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUITimer : MonoBehaviour {
	public Text turnText;
	public Text timeText;
	/// <summary>
	/// Type 0 is the opening "battle will start" state, 1 is the player's turn and 2 is the
	/// enemy's.
	/// </summary>
	private int type;
	private int timeToBattle = 5;
	private float time = 5f;//no more than 20
	void Update(){
		// Text is refreshed only while time is positive, so once the countdown ends the last shown
		// value stays.
		if (time > 0) {
			time -= Time.deltaTime;
			switch(type){
			case 0:
				turnText.text = Localization.instance.Get("battleWillStart");
				turnText.color = Color.white;
				break;
			case 1:
				turnText.text = Localization.instance.Get("yourTurn");
				turnText.color = Data.HexToColor("4D9F24");
				break;
			case 2: 
				turnText.text = Localization.instance.Get("enemyTurn");
				turnText.color = Data.HexToColor("D22B2B");
				break;
			}
			// Casting truncates, so 4.7 seconds shows as 4.
			timeText.text = ""+(int)time;
		}
	}

	public void onTurn(int ptype){
		time = 20f;
		type = ptype;
	}
}
