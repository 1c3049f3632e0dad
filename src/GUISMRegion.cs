/*
 * Colors one map region for the selected campaign and makes the next region in line pulse. Regions
 * already reached (number up to campaignRegion) get the campaign's color, and the rest get their
 * nation's color. The region numbered one above campaignRegion also gets the campaign color as a
 * target and turns on the Update animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUISMRegion : MonoBehaviour
{
	public CampRegion campRegion;
	public Image image;

	private Color color;
	private Color toColor;
	private bool isUpdate;

	private float t;
	private bool isToColor = true;

	public void init(CampRegion cr){
		image = GetComponent<Image>();
		campRegion = cr;
		isUpdate = false;

		int campNum = MainUser.selectedCampNum;
		if(HangarControler.instance.currentCampaign.campaignRegion >= campRegion.number[campNum]){
			color = Data.HexToColor(getColor(campNum+1));
		}else{
			color = Data.HexToColor(getColor(campRegion.nation[campNum]));
		}

		if(campRegion.number[campNum]-1 == HangarControler.instance.currentCampaign.campaignRegion){
			toColor = Data.HexToColor(getColor(campNum+1));
			isUpdate = true;
		}

		image.color = color;
	}

	void Update ()
	{
		if (image && isUpdate) {
			// t rises at 2 per second toward the base color, then falls at 1 per second back
			// toward toColor, so one cycle lasts about 1.5 seconds; Lerp clamps any overshoot.
			image.color = Color.Lerp (toColor, color, t);
			if (isToColor) {
				t += Time.deltaTime * 2;
				if (t > 1) {
					isToColor = false;
				}
			} else {
				t -= Time.deltaTime;
				if (t < 0) {
					isToColor = true;
				}
			}
		}
	}

	string getColor(int camp){
		switch(camp){
		case 1:
			return "744F0E90";
		case 2:
			return "FF000090";
		case 3:
			return "FFF39290";
		case 4:
			return "004DD790";
		case 5:
			return "00FFFF90";
		default:
			return "ffffff";
		}
	}
}
