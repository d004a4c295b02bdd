/*
 * The OnRendererEnable and OnRendererDisable messages switch every Renderer on this object and its
 * children.
 */
using UnityEngine;

public class RendererToggle : ComponentToggle<Renderer> {
	void OnRendererEnable() {
		ComponentEnable(true);
	}

	void OnRendererDisable() {
		ComponentEnable(false);
	}

	protected override void ComponentEnable(Renderer pComponent, bool pEnable) {
		pComponent.enabled = pEnable;
	}
}
