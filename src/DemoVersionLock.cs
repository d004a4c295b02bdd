/*
 * Gates a widget behind the purchase state. Locking turns off the colliders under the object and
 * shows the lock image, and unlocking does the reverse. Subclasses change the rule by overriding
 * ColliderValue and IsUnlocked.
 */
using UnityEngine;

public class DemoVersionLock : PurchaseWidget {
	[SerializeField] ActivateChildrenToggle lockImage;

	void OnColliderEnable() {
		ColliderEnable(true);
	}

	void OnColliderDisable() {
		ColliderEnable(false);
	}

	public void ColliderEnable(bool pValue) {
		var colliders = gameObject.GetComponentsInChildren<Collider>();

		foreach(Collider t_Collider in colliders)
			t_Collider.enabled = ColliderValue(pValue);
	}

	protected virtual bool ColliderValue(bool pValue) {
		// Enabling a collider needs the purchase state; a request to disable always disables.
		return pValue ? PurchaseWidget.state : false;
	}

	protected override void ChangeState() {
		Lock(!PurchaseWidget.state);
	}

	public virtual void Lock(bool pValue) {
		ColliderEnable(!pValue);
		lockImage.Activate(pValue);
	}

	protected virtual bool IsUnlocked() {
		return PurchaseWidget.state;
	}

	public virtual void Lock() {
		Lock(!IsUnlocked());
	}

	protected override void Awake () {
		lockImage.Activate(false);
		
		base.Awake();
	}
}
