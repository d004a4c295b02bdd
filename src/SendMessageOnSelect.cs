/*
 * Calls Send on selection, and on deselection too unless bothWays is cleared.
 */
using UnityEngine;

public class SendMessageOnSelect : SendMessageToTargets {
	[SerializeField]
	bool bothWays = true;

	void OnSelect(bool isSelected) {
		if (bothWays || isSelected) {
			Send();
		}
	}
}
