/*
 * Fades a floating damage label and moves it upward each frame, destroying it when it turns
 * invisible.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIDamage : MonoBehaviour {
	private Text damageLabel;
	
	// Use this for initialization
	void Start () {
		damageLabel = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha drops by a quarter per second, so from 1 it lasts 4 seconds and rises 32 units at
		// 8 per second.
		damageLabel.color = new Color(damageLabel.color.r,damageLabel.color.g,damageLabel.color.b,damageLabel.color.a-Time.deltaTime/4);
		Vector3 pos = damageLabel.transform.localPosition;
		pos.y += Time.deltaTime*8;
		damageLabel.transform.localPosition = pos;
		if(damageLabel.color.a <= 0){
			Destroy(gameObject);
		}
	}
}
