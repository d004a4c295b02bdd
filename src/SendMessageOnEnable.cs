/*
 * Calls the inherited Send each time this component or its object becomes enabled.
 */
using UnityEngine;

public class SendMessageOnEnable : SendMessageToTargets {
	protected void OnEnable() {
		Send();
	}
}
