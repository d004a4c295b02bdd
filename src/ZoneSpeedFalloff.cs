/*
 * Gives Kovo bonus speed scaled by how far along the zone's z bounds it is. Each stay removes the
 * previous bonus and adds the new one, so lastAmount must hold what was last added.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Zones/Speed")]
[RequireComponent(typeof(ZoneHandler))]
public class ZoneSpeedFalloff : ZoneEffect
{
	[SerializeField] float amount;
	float lastAmount;
	
	public override bool ZoneEnter(KovoCollision inKovo)
	{
		lastAmount = amount * ComputeProgress(inKovo.transform.position);
		inKovo.kovoRush.AddBonusSpeed(this, lastAmount);
		return true;
	}
	
	public override void ZoneStay(KovoCollision inKovo)
	{
		inKovo.kovoRush.RemoveBonusSpeed(this, lastAmount);
		lastAmount = amount * ComputeProgress(inKovo.transform.position);
		inKovo.kovoRush.AddBonusSpeed(this, lastAmount);
	}
	
	public override void ZoneExit(KovoCollision inKovo)
	{
		inKovo.kovoRush.RemoveBonusSpeed(this, lastAmount);
	}
	
	/// <summary>
	/// For example, bounds from z 10 to 20 with Kovo at 15 give 0.5; positions outside the bounds
	/// clamp to 0 or 1.
	/// </summary>
	float ComputeProgress(Vector3 inPosition)
	{
		var min = collider.bounds.min.z;
		var max = collider.bounds.max.z;
		
		var progress = Mathf.InverseLerp(min, max, inPosition.z);
		progress = Mathf.Clamp01(progress);
		
		return progress;
	}
}
