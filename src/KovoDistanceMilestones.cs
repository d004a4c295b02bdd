/*
 * Measures z distance and time since the last respawn, and feeds forward progress to the Distance
 * cheevo in whole units. Awake runs the respawn reset to set the baselines.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Kovo/Distance Milestones")]
public class KovoDistanceMilestones : KovoBehaviour
{
	float startTime, startDistance;
	float accumulatedDistance, lastCurrentDistance;

    public float currentDistance { get { return transform.position.z - startDistance; } }
    public float elapsedTime { get; private set; }

    public override void KovoRespawned()
    {   
        base.KovoRespawned();

        startDistance = transform.position.z;

        startTime = Time.timeSinceLevelLoad;
        lastCurrentDistance = currentDistance;
    }

	void Awake()
	{
		KovoRespawned();
	}

	void FixedUpdate()
	{
		elapsedTime = Time.timeSinceLevelLoad - startTime;

		// Check distance cheevo conditions
		accumulatedDistance += (currentDistance - lastCurrentDistance);
		lastCurrentDistance = currentDistance;

		// Points are sent once more than 10 units build up. The total is floored and the remainder
		// dropped: 10.7 sends 10 and resets to 0.
		if (accumulatedDistance > 10)
		{
			// Game code uses whole numbers so lets go with it
			CheevoManager.AddPoints(CheevoType.Distance, Mathf.FloorToInt(accumulatedDistance));
			accumulatedDistance = 0;
		}
	}
}
