/*
 * Adds a fixed score, 50 by default, and shows a score panel where this object stood.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Score")]
[RequireComponent(typeof(BustHandler))]
public class BountyScore : Bounty
{
	
	[SerializeField]
	private float amount = 50;

	public override void DoBounty (KovoCollision inKovo, BustType inBustType)
	{
		inKovo.kovoScore.AddScore(amount);
		// The panel sits at the centre of this object's own collider bounds, so a collider must be
		// on the same object.
		PanelRoot.instance.PlayScorePanel(collider.bounds.center, amount);
	}


}
