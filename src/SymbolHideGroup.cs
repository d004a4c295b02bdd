using UnityEngine;

/// <summary>
/// Sets whatever group it finds on its gameObject to hidden.
/// Used for things like foreground propogation for before the
/// next round.
/// </summary>
[AddComponentMenu("JALDANIX/Interactives/Symbols/Hide Group")]
[RequireComponent(typeof(HiddenGroup))]
public class SymbolHideGroup : Symbol
{
	HiddenGroup hiddenGroup;
	
	void Awake()
	{
		// Cached once; RequireComponent keeps the HiddenGroup on this object.
		hiddenGroup = GetComponent<HiddenGroup>();
	}
	
	public override void Randomize()
	{
		// Always hides. Nothing here unhides the group.
		hiddenGroup.SetHidden(true);
	}
}
