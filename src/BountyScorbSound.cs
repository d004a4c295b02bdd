/*
 * Asks Kovo's feedback manager to play the scorb sound on each bust.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/ScorbSound")]
[RequireComponent(typeof(BustHandler))]
public class BountyScorbSound : Bounty
{


	
		
	public override void DoBounty (KovoCollision inKovo, BustType inBustType)
	{
		
		
		inKovo.kovoFeedbackManager.PlayScorbSound();
	}
}
