/*
 * Tab bar that selects one TabPanel at a time, starting with defaultTab on Awake.
 */
using UnityEngine;

public class TabCollection : ActivateChildrenToggle
{
    [SerializeField]
	private int defaultTab;
	
	[SerializeField]
	private TabPanel[] tabs;

	public int index;

	[SerializeField]
	private float selectedDepth = -1f;

	[SerializeField]
	private float unselectedDepth = 1f;

	private void Awake ()
	{
		OnSelect(defaultTab);
	}
	
	/// <summary>
	/// Selects tab pValue and moves it to selectedDepth on z, and every other tab to
	/// unselectedDepth; an out-of-range value deselects all tabs.
	/// </summary>
	private void OnSelect (int pValue)
	{
		index = pValue;

		for (int i = 0; i < tabs.Length; i++)
		{
			bool iSelection = i == pValue;

			TabPanel iTab = tabs[i];
			iTab.Select(iSelection);
			
			Vector3 iPosition = iTab.transform.localPosition;
			iPosition.z = iSelection ? selectedDepth : unselectedDepth;
			iTab.transform.localPosition = iPosition;
		}
	}
}
