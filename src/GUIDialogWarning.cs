/*
 * Warning dialog with a public text field; OK plays a click and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIDialogWarning : MonoBehaviour {
	public Text text;

	public void onOk()
	{
		ClickSound.play();
		Destroy(gameObject);
	}
}
