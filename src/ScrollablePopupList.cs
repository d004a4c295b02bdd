using UnityEngine;

[RequireComponent(typeof(UIPopupList))]
public class ScrollablePopupList : MonoBehaviour {
	UIPopupList popupList;

	void Awake () {
		popupList = gameObject.GetComponent<UIPopupList>();
	}
	
	void Update () {
		if (popupList.isOpen) {
			float num = Input.GetAxis ("Mouse ScrollWheel");
			// Scrolling down selects downward and scrolling up selects upward. Zero input does
			// nothing.
			if (num < 0) {
				popupList.SelectDown();
			} else if(num > 0) {
				popupList.SelectUp();
			}
		}
	}
}
