using UnityEngine;

public class GUILoading : MonoBehaviour
{
	public RectTransform rectTransform;

	// Update is called once per frame
	void Update ()
	{
		// Spins clockwise at 300 degrees per second, whatever the frame rate.
		rectTransform.Rotate(0,0,-Time.deltaTime*300);
	}
}
