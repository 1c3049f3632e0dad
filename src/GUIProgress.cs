/*
 * Shows a percentage, cut to two decimals, as text and as the attached Scrollbar's size.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIProgress : MonoBehaviour
{
	public Text percentsText;

	public void init(float percents)
	{
		// For example 45.678 becomes 45.67, shown as "45.67%" with size 0.4567.
		float perc = ((int)(percents * 100))/100f;
		percentsText.text = perc.ToString() + "%";
		GetComponent<Scrollbar>().size = perc/100;
	}
}
