/*
 * Flips Kovo's gravity on each bust and, when an audio source is set, plays a flip or unflip
 * sound.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Gravity")]
[RequireComponent(typeof(BustHandler))]
public class BountyGravity : Bounty
{
	private KovoJump myKovoJump;
	[SerializeField]
	private SuperAudioSource mySuperAudioSource;
	[SerializeField]
	private AudioClip flipClip;
	[SerializeField]
	private AudioClip unFlipClip;
	
	public override void DoBounty (KovoCollision inKovo, BustType inBustType)
	{
		// The jump component is taken from the KovoFinder singleton, not from the colliding Kovo.
		myKovoJump = KovoFinder.instance.kovoJump;
		
		if(mySuperAudioSource != null)
		{
			// The clip is chosen before flipping, so an already flipped Kovo hears the unflip
			// clip.
			mySuperAudioSource.clip = myKovoJump.isFlipped ? unFlipClip : flipClip;
			mySuperAudioSource.Play();
		}
		
		
		// The flip happens even when no audio source is assigned.
		myKovoJump.FlipGravity();
	}
}
