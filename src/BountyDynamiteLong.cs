/*
 * Blows up the busted objects in a stretch of track ahead of this dynamite, one after another as
 * Kovo comes near each. A coroutine gathers bust handlers by overlap and z range, sorts them
 * nearest first, then waits frame by frame until each one is close to Kovo before bursting it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Dynamite LONG")]
[RequireComponent(typeof(BustHandler))]
public class BountyDynamiteLong : PickyBounty
{
	private const float minForward = 2f;
	private const float maxForward = 66f;
	/// <summary>
	/// Distance ahead of Kovo's next-frame position at which a queued object is burst.
	/// </summary>
	private const float proximity  = 20f;
	
	[SerializeField]
	private int particlePoolID = 1060;
	
	#region Methods
	
	private static int id = 0;
	
	public override void DoBounty(KovoCollision inKovo, BustType inBustType)
	{
		// Each call gets the next number from a counter shared by every instance.
		StartCoroutine(Explode(inKovo, id++));
	}
	
	private IEnumerator Explode(KovoCollision inKovo, int logID)
	{
		// Example: dynamite at z 100 gives a window from z 98 to z 166.
		List<BustHandler> tempHandlers = new List<BustHandler>(100);
		
		Vector3 pos = transform.position;
		
		float maxZ = pos.z + maxForward;
		float minZ = pos.z - minForward;
		
		// Only colliders on layers 8 and 9 are gathered, and only those reaching into the z window
		// from minForward behind to maxForward ahead of the dynamite.
		const int layerMask = 1 << 8 | 1 << 9;
		
		foreach(Collider C in Physics.OverlapSphere(transform.position, maxForward, layerMask))
			if(C.bounds.min.z < maxZ && C.bounds.max.z > minZ)
			{
				BustHandler bh = C.gameObject.GetComponent<BustHandler>();
				if(bh != null)
					tempHandlers.Add(bh);
			}
		
		// Sorting by z ascending makes the nearest objects go first, matching the order Kovo
		// reaches them.
		tempHandlers.Sort((a, b) =>
			a.transform.position.z.CompareTo(b.transform.position.z)
		);
		
		Debug.Log(string.Format("Gonna splode {0} things", tempHandlers.Count), this);
		
		ParticlePool particlePool = null;
		// The pool may be missing; bursts then happen without particles.
		KovoFinder.instance.particleRoot.particlePools.TryGetValue(particlePoolID, out particlePool);
		
		// Waits one frame before bursting anything.
		yield return null;
		
		foreach(BustHandler bustHandler in tempHandlers)
		{
			// Example: Kovo at z 50, speed 30, frame 0.02 s gives a threshold of 70.6, so a
			// handler at z 80 keeps waiting; waiting also ends if it gets busted elsewhere or Kovo
			// dies.
			while(!bustHandler.isBusted && bustHandler.transform.position.z > inKovo.transform.position.z + KovoFinder.instance.kovoRush.actualSpeed * Time.deltaTime + proximity && KovoFinder.instance.kovoHealth.isAlive)
				yield return null;
				
			// Once Kovo is dead, no further objects are burst.
			if(!KovoFinder.instance.kovoHealth.isAlive)
				break;
			
			// Handlers busted while waiting are skipped, so nothing is burst twice.
			if(bustHandler.isBusted)
				continue;
			
			if(particlePool != null)
				particlePool.PlayParticle(bustHandler.transform.position, Vector3.zero, bustHandler.transform.rotation);
			
			// A failing bust is logged and the loop moves on to the remaining handlers.
			try
			{
				bustHandler.BustSucceeded(inKovo, BustType.Explosion);
			}
			catch(System.Exception e)
			{
				Debug.LogError("BountyDynamiteLong caught exception during bust: " + e);
			}
		}
	}
	
	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor, so the filter starts
	/// on Kovo busts.
	/// </summary>
	private void Reset()
	{
		bustType = BustType.Kovo;
	}
	
	#endregion
}
