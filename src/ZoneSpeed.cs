/*
 * Adds bonus speed keyed to this zone on entry and removes the same amount on exit.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Zones/Speed")]
[RequireComponent(typeof(ZoneHandler))]
public class ZoneSpeed : ZoneEffect
{
	[SerializeField] float amount;
	
	public override bool ZoneEnter(KovoCollision inKovo)
	{
		inKovo.kovoRush.AddBonusSpeed(this, amount);
		return false;
	}
	
	public override void ZoneExit(KovoCollision inKovo)
	{
		inKovo.kovoRush.RemoveBonusSpeed(this, amount);
	}
}
