/*
 * Sets top to this panel before the base Awake runs, and clears it when destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(ColliderToggle))]
public class MainDialogPanel : DialogPanel
{
	protected override void Awake()
	{
		top = this;
		base.Awake();
	}

	protected void OnDestroy()
	{
		top = null;
	}
}
