using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tank plant's stand showing the selected tank's model; GUITPDrageble turns this transform.
/// </summary>
public class TankContainer : MonoBehaviour {
	public Image model;

	public void setTank(Tank t) {
		model.sprite = Resources.Load<Sprite>("TanksModels/" + Data.getCampName(t.infoTank.campaign) + "/" + t.infoTank.name);
	}
}
