/*
 * While enabled, passes OnEmit and OnEmitCount messages on to the required ParticleEmitter.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleEmitter))]
public class EmitOnEmit : MonoBehaviour {
	void OnEmit() {
		if (enabled)
			particleEmitter.Emit();
	}

	void OnEmitCount(int pCount) {
		if (enabled)
			particleEmitter.Emit(pCount);
	}
}
