/*
 * When selected, turns off its button collider, fades its highlight in over 0.2 s and activates
 * its content panel if one is set; deselecting reverses each step.
 */
using UnityEngine;

public class TabPanel : MonoBehaviour
{
	[SerializeField]
	private GameObject button;
	
	[SerializeField]
	private UIWidget selection;

	[SerializeField]
	private ActivateChildrenToggle contentPanel;

	public void Select (bool pValue)
	{
		button.collider.enabled = !pValue;
		
		float iAlpha = pValue ? 1 : 0;
		TweenAlpha.Begin(selection.gameObject, 0.2f, iAlpha);

		if (contentPanel != null)
		{
			contentPanel.Activate(pValue);
		}
	}
}
