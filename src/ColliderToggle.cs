/*
 * The OnColliderEnable and OnColliderDisable messages switch every Collider on this object and its
 * children on or off.
 */
using UnityEngine;

public class ColliderToggle : ComponentToggle<Collider> {
	void OnColliderEnable() {
		ComponentEnable(true);
	}

	void OnColliderDisable() {
		ComponentEnable(false);
	}

	protected override void ComponentEnable(Collider pComponent, bool pEnable) {
		pComponent.enabled = pEnable;
	}
}
