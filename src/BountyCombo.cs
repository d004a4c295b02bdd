/*
 * Grows or resets Kovo's combo depending on whether Kovo is rushing at the moment of the bust.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Combo")]
[RequireComponent(typeof(BustHandler))]
public class BountyCombo : Bounty
{
	
	[SerializeField]
	private float amount = 1f;
	
	
	public override void DoBounty (KovoCollision inKovo, BustType inBustType)
	{
		// Add to the combo if Kovo is rushing.
		if(inKovo.kovoRush.isRushing)
		{
			// A bust while rushing also counts as one point toward the Busts achievement stat.
			inKovo.kovoScore.AddCombo(amount);
			CheevoManager.AddPoints(CheevoType.Busts, 1);
		}
		else
		{
			// A bust without rushing breaks the combo instead.
			inKovo.kovoScore.ResetCombo();
		}
	}
}
