/*
 * Unhides the nearest HiddenGroup on this object or an ancestor when Kovo enters or exits, as hook
 * selects.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Zones/Unhide Group")]
[RequireComponent(typeof(ZoneHandler))]
public class ZoneUnhideGroup : ZoneEffect 
{
	[SerializeField] ZoneEffectTime hook;

	HiddenGroup hiddenGroup;

	void Awake()
	{
		// Walks up from this transform and stops at the first HiddenGroup or at the root.
		for(Transform t = transform; t != null && hiddenGroup == null; t = t.parent)
		{
			hiddenGroup = t.gameObject.GetComponent<HiddenGroup>();
		}

		if(hiddenGroup == null)
		{
			Debug.LogWarning("ZoneUnhideGroup with no HiddenGroup parent!");
		}
	}

	public override bool ZoneEnter(KovoCollision inKovo)
	{
		if(hook == ZoneEffectTime.OnEnter)
		{
			SetHidden(false);
		}

		return false; // turn this off
	}
	
	public override void ZoneExit(KovoCollision inKovo)
	{
		if(hook == ZoneEffectTime.OnExit)
		{
			SetHidden(false);
		}
	}

	/// <summary>
	/// Does nothing when no group was found, the case Awake warns about.
	/// </summary>
	void SetHidden(bool inHidden)
	{
		if(hiddenGroup != null)
		{
			hiddenGroup.SetHidden(inHidden);
		}
	}
}
