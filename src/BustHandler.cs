/*
 * Decides what happens when Kovo hits an object: on success it runs the attached bounties and
 * moves the object out of view, on failure it runs the penalties. A bust is applied once until
 * ResetHandler clears the flag, and members of a BustGroup are busted together. Awake caches the
 * components and turns the colliders off, so the object stays inert until ResetHandler is called.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Misc/BustHandler")]
public class BustHandler : MonoBehaviour
{
	public BustGroup bustGroup { get; protected set; }
	public bool isBusted { get; protected set; }
	
	#region Storage
	
	private Bounty[] bounties;
	private Penalty[] penalties;
	private Collider[] colliders;
	private Vector3 cachedLocalPosition;
	
	#endregion
	#region Methods
	
	/// <summary>
	/// Turns the cached colliders back on and returns the object to its local position from Awake,
	/// which also clears isBusted.
	/// </summary>
	public virtual void ResetHandler()
	{
		SetCollidersActive(true);
		ResetPosition();
	}
	
	public void BustSucceeded(KovoCollision inKovo, BustType inBustType = BustType.Default)
	{
		if (isBusted)
			return;
		
		// if we've got a group, we've to sync them
		if (bustGroup != null)
		{
			// The flag is set before the group loop, so a call back into this handler from the
			// group returns at once instead of recursing.
			isBusted = true;
			// Other members receive BustType.Group, so bounties filtered to Kovo busts do not fire
			// on them.
			bustGroup.ForEachBustHandler(bh => bh.BustSucceeded(inKovo, BustType.Group));
		}
		
		DoBounties(inKovo, inBustType);
		
		// Hiding moves the object to world position (0, 0, -10); ResetPosition later restores its
		// local position.
		ApplyBust(true);
	}

	public void BustFailed(KovoCollision inKovo, BustType inBustType = BustType.Default)
	{
		if (isBusted)
			return;
		
		// if we've got a group, we've to sync them
		if (bustGroup != null)
		{
			isBusted = true;
			// Group members get the default bust type here.
			bustGroup.ForEachBustHandler(bh => bh.BustFailed(inKovo));
		}
		
		DoPenalties(inKovo);
		
		// A failed bust turns the colliders off but leaves the object where it is.
		ApplyBust(false);
	}
	
	public void ApplyBust(bool inHide)
	{
		isBusted = true;

		SetCollidersActive(false);
		
		if (inHide)
			transform.position = Vector3.forward * -10f;
	}
	
	protected void SetCollidersActive(bool inActive)
	{
		for (int i=0; i<colliders.Length; i++)
			colliders[i].enabled = inActive;
	}
	
	/// <summary>
	/// This is the only place that clears isBusted.
	/// </summary>
	protected void ResetPosition()
	{
		transform.localPosition = cachedLocalPosition;
		isBusted = false;
	}
	
	public void AddToBustGroup(BustGroup inGroup)
	{
		// A second group logs an error, yet the new group still replaces the old one.
		if (bustGroup != null)
			Debug.LogError(string.Format("BustHandler in multiple BustGroups not supported at this time -- '{0}'", name), this);
		
		bustGroup = inGroup;
	}
	
	private void Awake()
	{
		// Bounties and penalties come from this object only, while colliders also come from its
		// children.
		bounties  = GetComponents<Bounty>();
		penalties = GetComponents<Penalty>();
		
		colliders = GetComponentsInChildren<Collider>();
		
		cachedLocalPosition = transform.localPosition;
		
		// Colliders start off, so the handler cannot be hit until ResetHandler runs.
		SetCollidersActive(false);
	}
	
	private void DoBounties(KovoCollision inKovo, BustType inBustType)
	{
		// Bounties run in component order, and each one's FireBountyFor decides whether it runs
		// for this bust type.
		for (int i=0; i<bounties.Length; i++)
			if (bounties[i].FireBountyFor(inBustType))
				bounties[i].DoBounty(inKovo, inBustType);
	}
	
	private void DoPenalties(KovoCollision inKovo)
	{
		for (int i=0; i<penalties.Length; i++)
			penalties[i].DoPenalty(inKovo);
	}
	
	#endregion
}
