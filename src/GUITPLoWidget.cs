/*
 * Shows a level-requirement line and a formatted price, refreshing both at Start and whenever the
 * language changes. The %1 placeholder in "levelOr" is replaced by level, and loText may be left
 * unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUITPLoWidget : MonoBehaviour
{
	public Text loText;
	public Text priceText;
	public int level = 10;
	public int price = 1000;


	void Start ()
	{
		Localization.instance.onUpdateLanguage += onUpdateLanguage;
		onUpdateLanguage ();
	}

	void OnDestroy ()
	{
		Localization.instance.onUpdateLanguage -= onUpdateLanguage;
	}

	public void onUpdateLanguage(){
        if (loText != null)
        {
            loText.text = Localization.instance.Get("levelOr").Replace("%1", level.ToString());
        }
        
		priceText.text = Data.priceToFormat(price);
	}
}
