/*
 * Turns on the SoundEnabler on the same object whenever this bounty fires.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Sound")]
[RequireComponent(typeof(BustHandler))]
public class BountySound : Bounty
{
	public override void DoBounty(KovoCollision inKovo, BustType inBustType)
	{
		// The SoundEnabler is looked up on every bust, so it must be on this object.
		GetComponent<SoundEnabler>().EnableSound();
	}
}
