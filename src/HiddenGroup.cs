/*
 * Shows or hides all HiddenNodes below this object together and lets the HiddenFX components on
 * this object play effects for the change.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Hidden/Group")]
public class HiddenGroup : MonoBehaviour
{
	#region Storage
	
	private HiddenNode[] nodes;
	private HiddenFX[] effects;
	
	#endregion
	#region Methods
	
	private void Awake()
	{
		// The node search includes this object and all of its children, and the result is fixed
		// after Awake.
		nodes = GetComponentsInChildren<HiddenNode>();
		effects = GetComponents<HiddenFX>();
	}

	/// <summary>
	/// Every node changes before any effect plays, and each effect receives the full node array.
	/// </summary>
	public void SetHidden(bool inHidden)
	{
		for(int i = 0; i < nodes.Length; i++)
			nodes[i].SetHidden(inHidden);
		
		for(int i = 0; i < effects.Length; i++)
			effects[i].PlayFXOnNodes(nodes, inHidden);
	}

	#endregion
}
