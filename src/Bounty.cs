using UnityEngine;

[RequireComponent(typeof(BustHandler))]
public abstract class Bounty : MonoBehaviour
{
	public abstract void DoBounty(KovoCollision inKovo, BustType inBustType);
	
	/// <summary>
	/// Base bounties fire for every bust type, including Group and Explosion.
	/// </summary>
	public virtual bool FireBountyFor(BustType inBustType)
	{
		// right now, all Bounties get fired
		return true;
	}
}
