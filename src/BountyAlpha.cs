/*
 * Triggers Kovo's alpha speed whenever this bounty fires.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Alpha")]
[RequireComponent(typeof(BustHandler))]
public class BountyAlpha : Bounty
{
	
	public override void DoBounty (KovoCollision inKovo, BustType inBustType)
	{
		inKovo.kovoRush.DoAlphaSpeed();
	}
}
