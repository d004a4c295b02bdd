/*
 * Spawns a footstep particle from a per-world pool at a given transform. A static table maps level
 * types to pool IDs, and Orbit and Transition share one ID. Start picks the ID for the current
 * level, or pool 0 with a warning if the level is not in the table. FootStep takes the pool's next
 * particle, places it and hands it a forward vector scaled by a small fraction of Kovo's speed.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(KovoRush))]
[RequireComponent(typeof(ParticleRoot))]
[AddComponentMenu("JALDANIX/Kovo/Footstep")]
public class KovoFootStep : MonoBehaviour {
    private const int DEFAULT_POOL = 0;
    private static Dictionary<LevelType, int> worldPools;

    static KovoFootStep()
    {
        worldPools = new Dictionary<LevelType, int>(4);
        worldPools.Add(LevelType.Mine, 4010);
        worldPools.Add(LevelType.Engineering, 4020);
        worldPools.Add(LevelType.Orbit, 4030);
        worldPools.Add(LevelType.Transition, 4030);
    }

    private int ID;
    private ParticleRoot particleRoot;
    private KovoRush kovoRush;

    private float DAMPENING_FACTOR = 0.05f;

    public void FootStep (Transform inTransform) {
        ParticlePool pool;
        if (particleRoot.particlePools.TryGetValue(ID, out pool))
        {
            // A null particle skips the spawn.
            ParticlePooled particle = pool.next;
            if (particle != null)
            {
                particle.transform.position = inTransform.position;
                // For example, an actual speed of 40 gives a forward vector of length 2.
                particle.PostRemovedFromPool(Vector3.forward * (kovoRush.actualSpeed * DAMPENING_FACTOR));
            }
        }
        else
        {
            Debug.LogWarning("KovoFootStep couldn't find pool " + ID);
        }
    }

    void Awake()
    {
        particleRoot = GetComponent<ParticleRoot>();
        kovoRush = GetComponent<KovoRush>();
    }

    void Start()
    {
        ID = GetWorldInt();
    }

    int GetWorldInt()
    {
        int value;

        // Level types missing from the table fall back to DEFAULT_POOL. FootStep then warns if no
        // pool with that ID exists.
        if (!worldPools.TryGetValue(LevelManager.currentLevelType, out value))
        {
            value = DEFAULT_POOL;
            Debug.LogWarning("KovoFootstep doesn't recognize this level");
        }

        return value;
    }
}
