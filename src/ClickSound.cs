using UnityEngine;

/// <summary>
/// Plays the click through the AudioSource on the Game object.
/// </summary>
public class ClickSound : MonoBehaviour {
	static ClickSound instance;

	void Awake() {
		instance = this;
	}

	public static void play() {
		instance.GetComponent<AudioSource>().Play();
	}
}
