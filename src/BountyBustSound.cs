/*
 * Plays a random bust clip through Kovo's feedback manager, positioned with the inspector radius
 * and doppler values.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("JALDANIX/Interactives/Bounties/BustSound")]
[RequireComponent(typeof(BustHandler))]
public class BountyBustSound : PickyBounty
{
	[SerializeField]
	private float radius = 2f;
	[SerializeField]
	private float doppler = 3f;
	
	//the bust sound
	
	public List<AudioClip> bustClipList;
	
	public override void DoBounty (KovoCollision inKovo, BustType inBustType)
	{
		// This method sets the filter field that PickyBounty reads to Kovo.
		bustType = BustType.Kovo;
		// Random.Range with ints excludes the upper bound, so the index stays within the list; the
		// list needs at least one clip.
		inKovo.kovoFeedbackManager.PlayBustClip(bustClipList[Random.Range(0, bustClipList.Count)], radius, doppler);
	}
	
}
