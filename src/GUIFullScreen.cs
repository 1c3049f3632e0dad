/*
 * A fullscreen toggle that is active only in the web player: Update remembers the windowed size,
 * and onClick switches between it and a fullscreen mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIFullScreen : MonoBehaviour {
	private int width;
	private int heght;
	private bool fullscreen;
	// Use this for initialization
	void Start () {
		if(!Application.isWebPlayer){
			gameObject.SetActive(false);
		}
		fullscreen = false;
	}
	
	// Update is called once per frame
	void Update () {
		// The size is recorded only while windowed, so leaving fullscreen restores the last
		// windowed size.
		if(!Screen.fullScreen){
			width = Screen.width;
			heght = Screen.height;
		}
	}

	public void onClick(){
		// The flag tracks this button's own clicks, not Screen.fullScreen.
		fullscreen = !fullscreen;
		Resolution[] resolutions = Screen.resolutions;
		if (fullscreen) {
			// Uses the last entry of Screen.resolutions.
			Screen.SetResolution (resolutions [resolutions.Length-1].width, resolutions [resolutions.Length-1].height, fullscreen);
		} else {
			Screen.SetResolution (width, heght, fullscreen);
		}
	}
}
