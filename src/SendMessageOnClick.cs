/*
 * Calls the inherited Send when clicked, but only while this component is enabled.
 */
using UnityEngine;

public class SendMessageOnClick : SendMessageToTargets {
	protected void OnClick() {
		if (enabled) {
			Send();
		}
	}
}
