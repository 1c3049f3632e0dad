/*
 * Shows one flag state by swapping the default and checked objects. nation is the 1-based campaign
 * number that GUIFlagsBottom reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIFlagCheck : MonoBehaviour {
	public GameObject defaultObject;	
	public GameObject checkObject;
	public int nation;
	
	public void setActive(bool state){
		// An exception from a missing object is discarded.
		try{
			if(state){
				defaultObject.SetActive(false);
				checkObject.SetActive(true);
			}else{
				defaultObject.SetActive(true);
				checkObject.SetActive(false);
			}
		}catch{}
	}
	
	public void onClick(){
		ClickSound.play ();
	}
}
