using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The tank plant building in the hangar's 3D view; its highlight marks it under the pointer.
/// </summary>
public class HangarObject : MonoBehaviour {
	public GameObject highlight;

	public void OnPointerExit(PointerEventData eventData) {
		highlight.SetActive(false);
	}
}
