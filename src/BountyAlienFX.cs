/*
 * Flashes the lighting effects in one colour whenever the bust fires this bounty.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/AlienFX")]
[RequireComponent(typeof(BustHandler))]
public class BountyAlienFX : Bounty
{
	public Color colorToFlash;
	public float releaseValue = 0.1f;
	
	public override void DoBounty (KovoCollision inKovo, BustType inBustType)
	{
		// The colour and the release value come straight from the inspector fields.
		LightFXManager.Flash(colorToFlash, releaseValue);
		
		
	}
}
