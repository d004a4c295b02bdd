/*
 * A node that swaps between two objects rather than switching its own object on or off.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Hidden/Toggle")]
public class HiddenToggle : HiddenNode
{
	[SerializeField]
	private GameObject showObject;
	[SerializeField]
	private GameObject hideObject;
	
	public override void SetHidden(bool inHidden)
	{
		if (isInverted)
			inHidden = !inHidden;
		
		// The two objects always end up in opposite states; either may be left empty.
		SetHidden(showObject, inHidden);
		SetHidden(hideObject, !inHidden);
	}
	
	private void SetHidden(GameObject inObject, bool inHidden)
	{
		if (inObject == null)
			return;
		
		inObject.SetActiveRecursively(!inHidden);
		
		// An object being shown plays its audio source if it has one.
		if (!inHidden && inObject.audio != null)
			inObject.audio.Play();
	}
}
