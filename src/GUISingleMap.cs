/*
 * Prepares the campaign map. Each region that has a child of the same name under container gets a
 * GUISMRegion, reused or added, and is initialized. The next region to take centers the map and
 * fills the name, flag, reward and resource icon. When no region matches, the nation's name and
 * flag are shown instead, and conText replaces the reward block.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUISingleMap : MonoBehaviour
{
	public Transform container;
	public Text nameRegion;
	public Image flag;
	public Image resImage;
	public Text priceText;
	public GameObject rewBlock;
	public GameObject conText;

	public Sprite[] flagSprites;

	void Start ()
	{
        RectTransform parentTr = container.Find("Dublin").GetComponent<RectTransform>();
    }

	public void init(){
		RectTransform rectTransform = container.GetComponent<RectTransform>();

		int campNum = MainUser.selectedCampNum;
		bool isUpdate = false;
		foreach (CampRegion cr in Data.instance.campRegions) {
			RectTransform parentTr = null;
			try{
				// Find returns null for a region with no child of that name; the exception is
				// caught, parentTr stays null and the region is skipped.
				parentTr = container.Find(cr.name).GetComponent<RectTransform>();
			}catch{
				Debug.Log("lol");
			}
			if (parentTr != null) {
				(parentTr.GetComponent<GUISMRegion> () ?? parentTr.gameObject.AddComponent<GUISMRegion> ()).init (cr);
				if (cr.number [campNum] - 1 == HangarControler.instance.currentCampaign.campaignRegion) {

					Transform parent = container.parent;
		
					Rect parentRect = parent.GetComponent<RectTransform>().rect;

					// For example, a region at local (100, -50) inside an 800x600 parent places
					// the container at (200, -200).
					float x = -parentTr.localPosition.x * 2 + parentRect.width / 2;
					float y = -parentTr.localPosition.y * 2 - parentRect.height / 2;

					rectTransform.localPosition = new Vector3 (x, y, 0);
				
					isUpdate = true;

					nameRegion.text = cr.name;

					flag.sprite = flagSprites[cr.nation[campNum]-1];
					priceText.text = Data.priceToFormat(cr.reward[campNum]);

					// rewardType 0 uses the campaign's own resource sprite at campNum+1, and any
					// other type uses sprite 0.
					if(cr.rewardType[campNum] == 0){
						resImage.sprite = HangarControler.instance.resSprites[campNum+1];
					}else{
						resImage.sprite = HangarControler.instance.resSprites[0];
					}

                    conText.SetActive(false);
                    rewBlock.SetActive(true);
				}
			}
		}
        if (!isUpdate)
        {
            conText.SetActive(true);
            rewBlock.SetActive(false);
			switch(campNum+1){
			case 1:
				nameRegion.text = "Germany";
				break;
			case 2:
				nameRegion.text = "USSR";
				break;
			case 3:
				nameRegion.text = "USA";
				break;
			case 4:
				nameRegion.text = "France";
				break;
			case 5:
				nameRegion.text = "UK";
				break;
			}
			flag.sprite = flagSprites[campNum];
        }
	}

	public void onAttack(){
		ClickSound.play ();
		ServerAPI.mess255(9, MainUser.selectedCampNum + 1);
	}
}
