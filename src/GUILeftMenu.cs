/*
 * Slides a side menu between its starting anchored position (hidden) and x = 0 (shown). show()
 * flips the target and starts motion, and Update then moves the RectTransform toward that target
 * until it arrives exactly. The raycast targets on overlay and cap are swapped so that only one of
 * them takes clicks, and hiding also collapses the secondary menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUILeftMenu : MonoBehaviour {

	public Image overlay;
	public Image cap;
	public GUILMSecondary secondary;
	public GameObject exitButton;

	private bool isShow;
	private bool isMove;
	private RectTransform rectTransform;
	private Vector2 hidePosition; 
	private Vector2 showPosition; 
	/// <summary>
	/// Speed is in anchored units per second, so at 60 fps each frame moves 25 units.
	/// </summary>
	private float speed = 1500f;


	void Start () {
		rectTransform = GetComponent<RectTransform>();
		hidePosition = rectTransform.anchoredPosition;
		showPosition = hidePosition;
		showPosition.x = 0;

		if(Application.platform == RuntimePlatform.WebGLPlayer || Application.isWebPlayer){
			exitButton.SetActive(false);
		}
	}

	void Update () {
		
		if(isMove){
			if(isShow){
				rectTransform.anchoredPosition = Vector2.MoveTowards(rectTransform.anchoredPosition,showPosition, speed*Time.deltaTime); 
				// MoveTowards lands exactly on the target once the remaining distance is smaller
				// than one step, so this equality check does succeed and stops the motion.
				if(rectTransform.anchoredPosition.Equals(showPosition)){
					isMove = false;
				}
			}else{
				rectTransform.anchoredPosition = Vector3.MoveTowards(rectTransform.anchoredPosition,hidePosition, speed*Time.deltaTime); 
				if(rectTransform.anchoredPosition.Equals(hidePosition)){
					isMove = false;
				}
			}
		}
	}

	public void onCap(){
		ClickSound.play();
	}

	public void show(){
		isShow = !isShow;
		isMove = true;
		overlay.raycastTarget = !isShow;
		cap.raycastTarget = isShow;

		if(!isShow){
			secondary.hideAll();
		}
	}
}
