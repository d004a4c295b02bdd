/*
 * Calls the inherited Send on every frame in which any key or mouse button is held.
 */
using UnityEngine;

public class SendMessageOnAnyKey : SendMessageToTargets {
	void Update() {
		if (Input.anyKey) {
			Send();
		}
	}
}
