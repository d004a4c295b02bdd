/*
 * Locks until purchased; child colliders follow the purchase state and ignore the requested value.
 */
using UnityEngine;

public class BustAFriendLock : DemoVersionLock {
	protected override void ChangeState() {
		Lock(!PurchaseWidget.state);
	}

	protected override bool ColliderValue (bool pValue) {
		return PurchaseWidget.state;
	}
}
