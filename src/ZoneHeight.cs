/*
 * Lifts Kovo toward goalHeight while it is inside the zone. Entry caches KovoJump and the start
 * height, then returns true to get ZoneStay calls. Each stay eases y over liftTime and forces a
 * jump.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Zones/Height")]
[RequireComponent(typeof(ZoneHandler))]
public class ZoneHeight : ZoneEffect
{
	[SerializeField] float goalHeight = 1.5f;
	[SerializeField] float liftTime = 0.5f;
	
	float currentLiftTime = 0f;
	
	// cached to lower number of gets
	KovoJump kovoJump;
	float startHeight;
	
	public override bool ZoneEnter(KovoCollision inKovo)
	{
		currentLiftTime = 0f;
		kovoJump = inKovo.GetComponent<KovoJump>();
		
		startHeight = kovoJump.transform.position.y;
		
		return true;
	}
	
	public override void ZoneStay(KovoCollision inKovo)
	{
		currentLiftTime = Mathf.Clamp(currentLiftTime + Time.deltaTime, 0, liftTime);
		
		Vector3 v = inKovo.transform.position;
		// For example, with liftTime 0.5, start 0 and goal 1.5, y reaches 0.75 after 0.25 s.
		v.y = Mathf.Lerp(startHeight, goalHeight, currentLiftTime / liftTime);
		inKovo.transform.position = v;
		
		kovoJump.ForceJump();
	}
}
