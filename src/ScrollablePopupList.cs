/*
 * While the popup list is open, the scroll wheel moves the selection: scrolling down selects down
 * and scrolling up selects up, once per frame.
 */
using UnityEngine;

[RequireComponent(typeof(UIPopupList))]
public class ScrollablePopupList : MonoBehaviour {
	UIPopupList popupList;

	void Awake () {
		popupList = gameObject.GetComponent<UIPopupList>();
	}
	
	void Update () {
		if (popupList.isOpen) {
			float wheel = Input.GetAxis ("Mouse ScrollWheel");
			if (wheel < 0) {
				popupList.SelectDown();
			} else if(wheel > 0) {
				popupList.SelectUp();
			}
		}
	}
}
