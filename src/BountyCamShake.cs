/*
 * Shakes Kovo's camera by a fixed intensity whenever the bust fires this bounty.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Cam shake")]
[RequireComponent(typeof(BustHandler))]
public class BountyCamShake : Bounty
{
	
	public float intensity = 1.0f;
	
	public override void DoBounty (KovoCollision inKovo, BustType inBustType)
	{
		inKovo.kovoCamera.Shake(intensity);
	}
}
