/*
 * Drives the top-panel main button, whose state picks both its icon and its click action. setState
 * stores the state and swaps the icon; onClick plays the click sound, then MENU opens the left
 * menu while HOME and BACK both call the hangar's onBackClick.
 */
using UnityEngine;
using UnityEngine.UI;


public class GUITPMainButton : MonoBehaviour
{
	public Image icon;
	public Sprite menuIcon;
	public Sprite homeIcon;
	public Sprite backIcon;
	public GUILeftMenu leftMenu;
	public MainButtonState state;
	
	public void setState(MainButtonState state)
	{
		this.state = state;
		switch(state)
		{
		case MainButtonState.MENU:
			icon.sprite = menuIcon;
			break;
		case MainButtonState.HOME:
			icon.sprite = homeIcon;
			break;
		case MainButtonState.BACK:
			icon.sprite = backIcon;
			break;
		}
	}

	public void onClick()
	{
		ClickSound.play();
		switch (state)
		{
		case MainButtonState.MENU:
			leftMenu.show();
			break;
		case MainButtonState.HOME:
			HangarControler.instance.onBackClick();
			break;
		case MainButtonState.BACK:
			HangarControler.instance.onBackClick();
			break;
		}
	}
}
