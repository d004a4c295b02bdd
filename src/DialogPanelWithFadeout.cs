using UnityEngine;

/// <summary>
/// A dialog panel that darkens the screen behind it while it is open: opening it pushes a
/// FadeoutScreen layer at fadeoutDepth, closing it pops that layer.
/// </summary>
public class DialogPanelWithFadeout : DialogPanel
{
	/// <summary>
	/// Depth of the fade layer, set per panel so the fade sits just behind it.
	/// </summary>
	[SerializeField]
	protected int fadeoutDepth;

	protected override void OnEnablePanel()
	{
		FadeoutScreen.Push(fadeoutDepth);
		base.OnEnablePanel();
	}

	protected override void OnDisablePanel()
	{
		FadeoutScreen.Pop();
		base.OnDisablePanel();
	}
}
