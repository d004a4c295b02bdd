/*
 * When a reset message arrives, clears the live particles on this emitter and on every
 * ParticleEmitterReset below it.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleEmitter))]
public class ParticleEmitterReset : Resetter
{
	void OnReset()
	{
		ResetRecursively<ParticleEmitterReset>();
	}

	protected override void ResetObject()
	{
		particleEmitter.ClearParticles();
	}
}
