/*
 * A pooled particle effect that switches its child emitters off while idle, and on with extra
 * velocity when taken from the pool. It returns itself to the pool after length seconds. The
 * emitters and their base velocities are cached on the first AddedToPool, so PostRemovedFromPool
 * needs AddedToPool to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("JALDANIX/Pools/Particle")]
public class ParticlePooled : MonoBehaviour, IPooled<ParticlePooled> {
	
	#region structures
	struct ParticleChild {
		public ParticleEmitter emitter;
		public Vector3 baseWorldVelocity;
	}
	#endregion
	public int ID;
	public float length = 1f;
	public bool isBurst;
	float lengthRemaining;
	List<ParticleChild> particleChildren;
	IPool<ParticlePooled> lastPool;
	
	#region IPooled members
	public void AddedToPool(IPool<ParticlePooled> inPool){
		lastPool = inPool;
		// Disabling the component stops Update, so an idle effect never counts down or returns
		// itself again.
		enabled = false;
		if (particleChildren == null){
			var emitters = GetComponentsInChildren<ParticleEmitter>();
			particleChildren = new List<ParticleChild>(emitters.Length);
			for (int i=0;i < emitters.Length;i++){
				ParticleChild temp = new ParticleChild();
				temp.emitter = emitters[i];
				temp.baseWorldVelocity = emitters[i].worldVelocity;
				particleChildren.Add(temp);
			}
		}
		// Iterates backward so that HandleMRE removing entry i does not skip the next emitter.
		for(int i=particleChildren.Count - 1;i >= 0;i--){
			try{
				SetEmitterActive(particleChildren[i].emitter, false);
			}
			catch(MissingReferenceException){
				HandleMRE(i);
			}
		}
	}
	public void RemovedFromPool(){}
	#endregion
	public void PostRemovedFromPool(Vector3 inBonusSpeed){
		for(int i = particleChildren.Count - 1; i >= 0; i--){
			try{
				// The speed is always rebuilt from the cached base, so bonus velocity never builds
				// up across reuses.
				particleChildren[i].emitter.worldVelocity = particleChildren[i].baseWorldVelocity + inBonusSpeed;
				SetEmitterActive(particleChildren[i].emitter, true);
			}
			catch(MissingReferenceException){
				HandleMRE(i);
			}
		}
		lengthRemaining = length;
		enabled = true;
	}
	public void ReturnToPool(){
		if (lastPool != null) lastPool.Add(this);
		else Debug.LogWarning("No pool to return to!");
	}
	void Update(){
		lengthRemaining -= Time.deltaTime;
		
		if (lengthRemaining < 0) ReturnToPool();
	}
	void SetEmitterActive(ParticleEmitter inEmitter, bool inActive){
		inEmitter.enabled = inActive;
		inEmitter.gameObject.active = inActive;
		// Burst effects emit minEmission particles once; others emit continuously until
		// deactivated, which also clears their particles.
		if (isBurst && inActive) inEmitter.Emit((int)inEmitter.minEmission);
		else inEmitter.emit = inActive;
		if (!inActive) inEmitter.ClearParticles();
	}
	void HandleMRE(int index){
		Debug.LogWarning(string.Format("ParticlePooled '{0}' caught MissingReferenceException; emitter set to auto-destroy?", name), this);
		particleChildren.RemoveAt(index);
	}
}
