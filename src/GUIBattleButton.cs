/*
 * Swaps the button image to rusSprite when the language is Russian, checking once at start and
 * again on each language update, and unsubscribes on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIBattleButton : MonoBehaviour
{
	public Sprite rusSprite;
	Image image;
	void Start ()
	{
		Localization.instance.onUpdateLanguage += onUpdateLanguage;
		image = GetComponent<Image>();
		if (Localization.instance.language == "Russian")
		{
			GetComponent<Image>().sprite = rusSprite;
		}
	}

	public void onUpdateLanguage()
	{
		if (image != null)
		{
			if (Localization.instance.language == "Russian")
			{
				GetComponent<Image>().sprite = rusSprite;
			}
		}
	}

	void OnDestroy()
	{
		Localization.instance.onUpdateLanguage -= onUpdateLanguage;
	}
	
}
