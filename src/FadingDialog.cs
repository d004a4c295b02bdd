using UnityEngine;

/// <summary>
/// A dialog that runs through timed states, fading its widgets to each state's alpha over that
/// state's duration: durations {0.5, 3, 0.5} with alphas {1, 1, 0} fade in, hold for 3 seconds and
/// fade out. Where INTERACTIVE is given, each state's flag turns the dialog's colliders on or off,
/// so the dialog takes clicks only in the flagged states; without it the colliders are left alone.
/// </summary>
public class FadingDialog : TimedState
{
	/// <summary>
	/// Alpha reached by the end of each state; one value per DURATION entry.
	/// </summary>
	[SerializeField]
	protected float[] ALPHA;

	/// <summary>
	/// Whether the colliders are on in each state; null leaves them as they are.
	/// </summary>
	[SerializeField]
	protected bool[] INTERACTIVE;

	public FadingDialog(float[] pDuration, float[] pAlpha, bool[] pFlags) : base(pDuration)
	{
		ALPHA = pAlpha;
		INTERACTIVE = pFlags;
	}

	public FadingDialog() : base()
	{
	}

	/// <summary>
	/// Only the widgets and colliders on active objects at the start of the state are changed.
	/// </summary>
	protected override void OnStateChange(int pState = 0)
	{
		float tDuration = DURATION[pState];
		float tAlpha = ALPHA[pState];

		foreach (UIWidget tWidget in GetComponentsInChildren<UIWidget>())
		{
			TweenAlpha.Begin(tWidget.gameObject, tDuration, tAlpha);
		}

		if (INTERACTIVE != null)
		{
			foreach (Collider tCollider in GetComponentsInChildren<Collider>())
			{
				tCollider.enabled = INTERACTIVE[pState];
			}
		}
	}
}
