/*
 * Heals Kovo by a fixed amount, 5 by default, on each bust.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Health")]
[RequireComponent(typeof(BustHandler))]
public class BountyHealth : Bounty
{
	
	[SerializeField]
	private float amount = 5;

	public override void DoBounty (KovoCollision inKovo, BustType inBustType)
	{
		inKovo.kovoHealth.HealDamage(amount);
	}
}
