using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of the floating score panels: the labels directly below it are pooled, and each score
/// panel played shows its points where the bounty broke, rises RISE_HEIGHT over RISE_TIME while
/// fading out, then goes back to the pool. With every label in use, a panel is skipped with a
/// warning. Reached through instance, the last PanelRoot to wake.
/// </summary>
[AddComponentMenu("JALDANIX/Misc/Panel Root")]
public class PanelRoot : MonoBehaviour
{
	const float RISE_TIME = 1f;
	const float RISE_HEIGHT = 2f;

	public static PanelRoot instance { get; private set; }

	Queue<UILabel> mPanels = new Queue<UILabel>();

	void Awake()
	{
		instance = this;

		// Free panels are kept hidden until played.
		foreach (Transform tChild in transform)
		{
			UILabel tPanel = tChild.GetComponent<UILabel>();
			if (tPanel != null)
			{
				tChild.gameObject.SetActiveRecursively(false);
				mPanels.Enqueue(tPanel);
			}
		}
	}

	/// <summary>
	/// inPosition is in world space; the text is the amount with the SCORE_PLUS prefix.
	/// </summary>
	public void PlayScorePanel(Vector3 inPosition, float inAmount)
	{
		if (mPanels.Count == 0)
		{
			Debug.LogWarning("No free score panel for " + inAmount, this);
			return;
		}

		UILabel tPanel = mPanels.Dequeue();
		tPanel.gameObject.SetActiveRecursively(true);
		tPanel.text = Localizer.FormatFloatingScore(inAmount);
		StartCoroutine(Rise(tPanel, inPosition));
	}

	/// <summary>
	/// Scaled time, so a paused game holds the panels where they are.
	/// </summary>
	IEnumerator Rise(UILabel inPanel, Vector3 inPosition)
	{
		for (float tTime = 0f; tTime < RISE_TIME; tTime += Time.deltaTime)
		{
			float tProgress = tTime / RISE_TIME;
			inPanel.transform.position = inPosition + Vector3.up * (RISE_HEIGHT * tProgress);
			inPanel.alpha = 1f - tProgress;
			yield return null;
		}

		inPanel.gameObject.SetActiveRecursively(false);
		mPanels.Enqueue(inPanel);
	}
}
