/*
 * Reveals the nearest HiddenGroup found on this object or one of its ancestors when the bust
 * fires.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Unhide Group")]
[RequireComponent(typeof(BustHandler))]
public class BountyUnhideGroup : Bounty
{
	private HiddenGroup hiddenGroup;
	
	private void Awake()
	{
		// Walks up from this object to the root and stops at the first HiddenGroup.
		for (Transform trans = transform; trans != null && hiddenGroup == null; trans = trans.parent)
		{
			hiddenGroup = trans.gameObject.GetComponent<HiddenGroup>();
		}
		
		if (hiddenGroup == null)
		{
			// Without a group the bounty stays attached but does nothing when fired.
			Debug.LogWarning("BountyUnhideGroup with no HiddenGroup parent!");
		}
	}
	
	public override void DoBounty(KovoCollision inKovo, BustType inBustType)
	{
		if (hiddenGroup != null)
		{
			// Passing false shows every node in the group and plays its unhide effects.
			hiddenGroup.SetHidden(false);
		}
	}
}
