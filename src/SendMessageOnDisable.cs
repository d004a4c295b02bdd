/*
 * Calls the inherited Send each time this component or its object is disabled.
 */
using UnityEngine;

public class SendMessageOnDisable : SendMessageToTargets {
	protected void OnDisable() {
		Send();
	}
}
