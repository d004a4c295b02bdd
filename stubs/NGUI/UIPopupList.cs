// Stands in for the NGUI UI library's drop-down list (UIPopupList), in the shape of the project's own
// modified copy (SelectUp, SelectDown, selectionIndex and a public OnSelect). Nothing renders: it keeps
// its items, the selection and whether it is open. It starts on its first item when none is selected. A
// click (the OnClick message a host sends) opens it, losing the selection (OnSelect(false)) closes it, and
// a change of selection is sent to eventReceiver's functionName with the selected item (a string).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName;

	[SerializeField] string mSelectedItem;
	bool mOpen;

	public bool isOpen { get { return mOpen; } }

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
				return;
			mSelectedItem = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>The place of the selection in items; -1 when it is not one of them.</summary>
	public int selectionIndex { get { return items.IndexOf(mSelectedItem); } }

	/// <summary>Selects the item above the selection (the first when none is selected).</summary>
	public void SelectUp()
	{
		Step(-1);
	}

	/// <summary>Selects the item below the selection.</summary>
	public void SelectDown()
	{
		Step(1);
	}

	void Step(int by)
	{
		if (items.Count == 0)
			return;
		selection = items[Mathf.Clamp(selectionIndex + by, 0, items.Count - 1)];
	}

	void Start()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0)
			selection = items[0];
	}

	void OnClick()
	{
		mOpen = true;
	}

	/// <summary>Closes the list when it loses the selection.</summary>
	public void OnSelect(bool isSelected)
	{
		if (!isSelected)
			mOpen = false;
	}
}
