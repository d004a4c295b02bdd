/*
 * Adds a fixed amount to Kovo's score multiplier on each bust; the amount defaults to 0.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Multiplier")]
[RequireComponent(typeof(BustHandler))]
public class BountyMultiplier : Bounty
{
	
	[SerializeField]
	private float amount;
	
	public override void DoBounty (KovoCollision inKovo, BustType inBustType)
	{
		inKovo.kovoScore.AddMultiplier(amount);
	}
}
