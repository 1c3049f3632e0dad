/*
 * Research tree for the current campaign. init destroys every child of the three row containers
 * and takes the non-premium tanks of that campaign from Data, sorted by level. For each tank it
 * adds an explored or researchable widget, plus an arrow when the tank has a parent, to the row
 * that matches its type. It rebuilds whenever Messages reports an explored tank.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIGeneralStaff : MonoBehaviour {
	public Transform tanksTransform;
	public Transform atSpgsTransform;
	public Transform spgsTransform;
	public GameObject ResearchedWidget;
	public GameObject Arrow;
	public GameObject ResearchWidget;

	void Start(){
		Messages.instance.onExploreTank += updateCampaign;
	}
	
	void OnDestroy(){
		Messages.instance.onExploreTank -= updateCampaign;
	}
	
	public void updateCampaign(){
		init();
	}

	public void init(){
		// Destroy takes effect at the end of the frame, so old children still exist while new ones
		// are added.
		foreach(Transform t in tanksTransform){
			Destroy(t.gameObject);
		}
		foreach(Transform t in atSpgsTransform){
			Destroy(t.gameObject);
		}
		foreach(Transform t in spgsTransform){
			Destroy(t.gameObject);
		}

		int camp = HangarControler.instance.currentCampaign.type;

		List<InfoTank> infoTanksTemp = new List<InfoTank>();
		foreach(InfoTank info in Data.instance.infoTanks){
			if(info.campaign == camp && !info.isPremium) infoTanksTemp.Add(info);
		}

		// List.Sort is not stable, so tanks of equal level may appear in any order.
		infoTanksTemp.Sort(delegate(InfoTank info1, InfoTank info2) {
			return info1.level.CompareTo(info2.level);
		});

		foreach(InfoTank info in infoTanksTemp){
			bool explored = false;
			foreach(InfoTank it in MainUser.exploredTanks) {
				if(info.id == it.id) explored = true;
			}
			GameObject researchedWidget = null;
			if(explored){
				researchedWidget = Instantiate(ResearchedWidget) as GameObject;
				researchedWidget.GetComponent<GUIResearchedWidget>().init(info);
			} else {
				researchedWidget = Instantiate(ResearchWidget) as GameObject;
				researchedWidget.GetComponent<GUIResearchWidget>().init(info);
			}
			GameObject arrow = null;
			// The last tank of a line (parent 0) gets no arrow; every other tank gets an arrow after
			// its widget, pointing to the next tank.
			if(info.parent != 0){
				arrow = Instantiate(Arrow) as GameObject;
			}

			// Types 1, 2 and 3 go to the tank, at-spg and spg rows; any other type leaves the
			// widget and its arrow at the scene root.
			switch(info.type){
					case 1:
					researchedWidget.transform.parent = tanksTransform;
					if(arrow) {
						arrow.transform.parent = tanksTransform;
						arrow.transform.localScale = new Vector3(1f,1f,1f);
					}
					break;
				case 2:
					researchedWidget.transform.parent = atSpgsTransform;
					if(arrow) {
						arrow.transform.parent = atSpgsTransform;
						arrow.transform.localScale = new Vector3(1f,1f,1f);
					}
					break;
				case 3:
					researchedWidget.transform.parent = spgsTransform;
					if(arrow) {
						arrow.transform.parent = spgsTransform;
						arrow.transform.localScale = new Vector3(1f,1f,1f);
					}
					break;

			}
			// Setting the parent keeps the world scale, so the local scale is reset to 1 for the
			// widget inside its row.
			researchedWidget.transform.localScale = new Vector3(1f,1f,1f);
		}
	}
}
