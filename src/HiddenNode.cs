/*
 * Shows or hides its own game object and everything below it, with an option to invert the
 * request.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Hidden/Node")]
public class HiddenNode : MonoBehaviour
{
	[SerializeField]
	protected bool isInverted;
	[SerializeField]
	protected bool _shouldPlayParticle = true;
	
	public bool shouldPlayParticle
	{
		get { return _shouldPlayParticle; }
	}
	
	public virtual void SetHidden(bool inHidden)
	{
		// An inverted node shows when the group hides and hides when the group shows.
		if (isInverted)
			inHidden = !inHidden;
		
		gameObject.SetActiveRecursively(!inHidden);
	}
}
