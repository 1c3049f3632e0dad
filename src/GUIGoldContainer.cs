/*
 * Shows the user's gold as formatted text, filling it once at start and again on every
 * onUpdateUser message until the component is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIGoldContainer : MonoBehaviour
{
	public Text text;
	// Use this for initialization
	void Start ()
	{
		Messages.instance.onUpdateUser += onUpdateUser;
		onUpdateUser();
	}

	public void onUpdateUser()
	{

		text.text = Data.priceToFormat(MainUser.gold);
	}

	void OnDestroy()
	{
		if (Messages.instance != null)
		{
			Messages.instance.onUpdateUser -= onUpdateUser;
		}
	}
}
