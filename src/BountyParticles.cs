/*
 * Plays a pooled particle effect by ID, either on Kovo moving forward or at this object standing
 * still, depending on the bust type.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Particles")]
[RequireComponent(typeof(BustHandler))]
public class BountyParticles : PickyBounty
{
	/// <summary>
	/// At 1.0 the particles get Kovo's full forward speed.
	/// </summary>
	private const float DAMPENING_FACTOR = 1.0f;
	
	[SerializeField]
	private int ID;

	public override void DoBounty (KovoCollision inKovo, BustType inBustType)
	{
		// Example: a Kovo bust at speed 30 gives a velocity of (0, 0, 30); any other bust type
		// uses this object's pose and zero velocity.
		if(inBustType == BustType.Kovo)
			KovoFinder.instance.particleRoot.PlayParticle(ID, inKovo.transform.position,
				inKovo.kovoRush.actualSpeed * DAMPENING_FACTOR * Vector3.forward,
				inKovo.transform.rotation);
		else
			KovoFinder.instance.particleRoot.PlayParticle(ID, transform.position, Vector3.zero, transform.rotation);
	}
}
