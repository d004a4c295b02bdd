/*
 * Lowers the music for a set time, 3.5 seconds by default, on each bust.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/StemDrop")]
[RequireComponent(typeof(BustHandler))]
public class BountyStemDrop : Bounty
{
	
	[SerializeField]
	private float dropForSeconds = 3.5f;
	
	public override void DoBounty(KovoCollision inKovo, BustType inBustType)
	{
		// The duration goes to the music manager singleton unchanged.
		MusicManager.instance.DropForDuration (dropForSeconds);
	}
}
