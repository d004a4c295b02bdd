/*
 * While enabled, calls Send when a collider with the matching tag enters, or any collider when the
 * tag is "default".
 */
using UnityEngine;

public class SendMessageOnTriggerEnter : SendMessageToTargets {
	[SerializeField]
	string tag;

	protected void OnTriggerEnter(Collider pOther) {
		if (enabled) {
			if (tag == "default" || tag == pOther.tag)
				Send();
		}
	}
}
