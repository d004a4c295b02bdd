using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Managing point for object pools that use particles.
/// Particles can be played via pool ID, allowing caching of objects and greatly reducing expensive calls to Instantiate().
/// </summary>
[AddComponentMenu("Studio/Effects/Particle Root")]
public class ParticleRoot : MonoBehaviour
{
	/// <summary>
	/// Stays null until Awake runs; PlayParticle checks for null so calls made before then only log
	/// a warning and return false.
	/// </summary>
	public Dictionary<int, ParticlePool> particlePools { get; protected set; }

    public bool PlayParticle(int inPoolID, Vector3 inPosition, Vector3 inBonusVelocity, Quaternion inRotation)
	{
        ParticlePool pool;
        if (particlePools != null && particlePools.TryGetValue(inPoolID, out pool)) 
		{
            return pool.PlayParticle(inPosition, inBonusVelocity, inRotation);
		}

        // An unknown ID, or any call before Awake, ends here.
        Debug.LogWarning("Could not find particle pool: " + inPoolID, this);
        return false;
	}
	
	void Awake()
	{
		// Create dictionary to store particle systems in.
		particlePools = new Dictionary<int, ParticlePool>(50);
		// Find all pooled particles in the scene
		ParticlePooled[] scenePooledParticles = (ParticlePooled[])Object.FindSceneObjectsOfType(typeof(ParticlePooled));
		foreach(ParticlePooled scenePooled in scenePooledParticles)
		{
			ParticlePool pool;
			// Several scene objects can share an ID, so the pool is created on first sight and
			// later objects join it.
			if (!particlePools.TryGetValue(scenePooled.ID, out pool))
			{
				pool = new ParticlePool(scenePooled.ID);
				particlePools.Add(pool.ID, pool);
			}
			
			pool.Add(scenePooled);
		}
	}
}
