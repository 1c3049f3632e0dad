/*
 * Holds an avatar image and a text label for other code to fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIFriendTop : MonoBehaviour
{
	public RawImage avatar;
	public Text text;
}
