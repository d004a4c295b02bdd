/*
 * Base for pooled scroll lists: at Awake it clones a master entry under the same parent until the
 * pool holds length entries. Activate hides the master, lets the subclass fill the entries, resets
 * the scroll bar, asks the grid to reposition and enables Update. Update then scrolls by mouse
 * wheel while focused and, in marquee mode, slides the grid left and wraps it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marker base that lets ScrollScreen constrain T to the components it clones.
/// </summary>
public abstract class ScrollEntry : MonoBehaviour {}

public abstract class ScrollScreen<T> : DialogPanelWithFadeout where T : ScrollEntry {	
	[SerializeField]	T						masterEntry;
	[SerializeField]	protected UIGrid		grid;
	[SerializeField]	protected UIScrollBar	scrollBar;
	[SerializeField]	protected float			scrollStep = 1.0f;
	[SerializeField]	bool					marquee;
	[SerializeField]	float					unitPerSecond = 1.0f;
						protected int			length;
						protected bool			focus;

						protected List<T>		list	= new List<T>();

	protected static T CreateEntry(T pMaster) {
		GameObject clone = Instantiate(pMaster.gameObject) as GameObject;
		clone.transform.parent = pMaster.transform.parent;
		clone.transform.localRotation = Quaternion.identity;
		clone.transform.localPosition = Vector3.zero;
		clone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		return clone.GetComponent<T>();
	}
	
	protected override void Awake(){
		// Update stays off until Activate(true).
		enabled = false;
        base.Awake();
		CreateList();
	}

	protected virtual void CreateList() {
		// The pool only grows: with length 5 and 3 entries it adds 2, and a smaller length removes
		// nothing.
		if (list.Count < length)
			for (int i = 0, count = length - list.Count; i < count; i++)
				AddToList();
	}

	protected virtual void AddToList() {
		T entry = CreateEntry(masterEntry);
		entry.gameObject.SetActiveRecursively(false);
		list.Add(entry);
	}

	public override void Activate(bool pValue) {
        base.Activate(pValue);
		masterEntry.gameObject.SetActiveRecursively(false);
		ActivateDerived(pValue);
		if(scrollBar != null)
			scrollBar.scrollValue = 0;
		if(grid != null)
			grid.repositionNow = true;
		enabled = pValue;
    }
	
	protected virtual void ActivateDerived(bool pValue) {}

	public override void SetColliders(bool pValue) {
		focus = pValue;
		base.SetColliders(pValue);
	}

	void Update() {
		if(scrollBar != null && focus) {
			float step = scrollStep * Input.GetAxis ("Mouse ScrollWheel");
			// Wheel input moves the value against its sign: scrollStep 1 and a wheel delta of 0.1
			// lower 0.4 to 0.3, clamped to 0..1.
			scrollBar.scrollValue = Mathf.Clamp01(scrollBar.scrollValue - step);
		}

		if(grid != null && marquee) {
			float value = unitPerSecond * Time.deltaTime;
			Vector3 localPosition = grid.transform.localPosition;
			localPosition.x -= value;
			// Once the grid has moved left past its total width, it jumps to one cell width right
			// of the origin.
			if(localPosition.x < -grid.totalWidth)
				localPosition.x = grid.cellWidth;
			grid.transform.localPosition = localPosition;
		}
	}

	protected void HideList() {
		for (int i = 0; i < list.Count; i++)
			list[i].gameObject.SetActiveRecursively(false);
	}
}
