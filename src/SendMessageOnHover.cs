/*
 * Calls the inherited Send on each OnHover message while this component is enabled.
 */
using UnityEngine;

public class SendMessageOnHover : SendMessageToTargets {
	void OnHover() {
		if (enabled) {
			Send();
		}
	}
}
