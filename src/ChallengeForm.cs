using UnityEngine;

/// <summary>
/// Form that follows a Bust-A-Friend run. When it opens it shows its feedback, timed by the
/// scene's timeTrigger; ChallengeEnd closes it when the challenge wait it started has ended.
/// </summary>
public class ChallengeForm : InputForm
{
	[SerializeField]
	protected TimeTrigger timeTrigger;

	protected override void Push()
	{
		base.Push();
		ShowFeedback();
	}

	protected virtual void ShowFeedback()
	{
		timeTrigger.OnStart();
	}

	/// <summary>
	/// The score of the first selected friend, the one KovoScore sets as the target; 0 when no
	/// friend is selected.
	/// </summary>
	protected int GetFriendScore()
	{
		if (BustAFriendManager.selectedFriends.Count == 0)
		{
			return 0;
		}

		return BustAFriendManager.selectedFriends.Keys[0];
	}

	/// <summary>
	/// End callback of the challenge wait. A wait that ends again later finds the form no longer on
	/// top and leaves it.
	/// </summary>
	protected void ChallengeEnd()
	{
		if (IsTop(this))
		{
			OnDeactivate();
		}
	}
}
