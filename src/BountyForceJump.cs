/*
 * Throws Kovo upward with a set vertical velocity when the bust type matches the filter.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Force Jump")]
[RequireComponent(typeof(BustHandler))]
public class BountyForceJump : PickyBounty
{
	#region Globals
	
	public float upVelocity = 6f;
	
	#endregion
	
	#region Methods
	
	public override void DoBounty (KovoCollision inKovo, BustType inBustType)
	{
		// The KovoJump is looked up on Kovo's object on every bust.
		inKovo.GetComponent<KovoJump>().ForceJump(upVelocity);
	}
	
	#endregion
}
