/*
 * DoBounty has an empty body, so firing this bounty changes nothing.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Speed")]
[RequireComponent(typeof(BustHandler))]
public class BountySpeed : Bounty
{

	public override void DoBounty (KovoCollision inKovo, BustType inBustType)
	{
	}
	
	
}
