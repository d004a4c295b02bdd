/*
 * Activation focuses the assigned UIInput by setting its selected flag, and deactivation clears
 * that flag.
 */
using UnityEngine;

public class ActivateFocusToggle : MonoBehaviour, IActivator {
	[SerializeField]
	UIInput input;

	public void OnActivate() {
		Activate(true);
	}

	public void OnDeactivate() {
		Activate(false);
	}

	public virtual void Activate(bool pActive) {
		input.selected = pActive;
	}
}
