/*
 * Implements IActivator by storing the activated flag and switching every direct child, with its
 * whole subtree, on or off.
 */
using UnityEngine;

public class ActivateChildrenToggle : MonoBehaviour, IActivator {
	bool mActivated;

	public bool activated {
		get { return mActivated; }
	}

	public void OnActivate() {
		Activate(true);
	}

	public void OnDeactivate() {
		Activate(false);
	}

	public virtual void Activate(bool pValue) {
		mActivated = pValue;
		foreach (Transform t in transform) {
			t.gameObject.SetActiveRecursively(pValue);
		}
	}
}
