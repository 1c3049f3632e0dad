/*
 * Turns tankContainer around z while the pointer drags, by the horizontal drag delta times speed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GUITPDrageble : MonoBehaviour {

	public float speed;
	public Transform tankContainer;

	public void onGrag(BaseEventData ped){
		float d = ((PointerEventData)ped).delta.x * speed;
		tankContainer.Rotate (0, 0, -d);
	}
}
