/*
 * Holds only a public index for a premium button and has no behaviour of its own.
 */
using UnityEngine;

public class GUIPremiumButton : MonoBehaviour {
	public int index;
}
