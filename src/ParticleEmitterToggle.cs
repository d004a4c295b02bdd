/*
 * The OnParticleEmitterEnable and OnParticleEmitterDisable messages switch every ParticleEmitter
 * on this object and its children.
 */
using UnityEngine;

public class ParticleEmitterToggle : ComponentToggle<ParticleEmitter> {
	void OnParticleEmitterEnable() {
		ComponentEnable(true);
	}

	void OnParticleEmitterDisable() {
		ComponentEnable(false);
	}

	protected override void ComponentEnable(ParticleEmitter pComponent, bool pEnable) {
		pComponent.enabled = pEnable;
	}
}
