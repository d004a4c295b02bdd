/*
 * Shows the challenges button, with a count of new challenges, or a no-challenges label, but only
 * after challenges have been received successfully.
 */
using UnityEngine;

public class FriendsScoresChallenges : ChallengeWaitLinked
{
    [SerializeField]
    private GameObject button;

    [SerializeField]
    private UILabel number;

    [SerializeField]
    private GameObject newChallengesObject;

    [SerializeField]
    private GameObject noNewChallengesObject;

    [SerializeField]
    private UILabel noChallengeLabel;

    protected override void ChangeState()
    {
        // Example: ReceiveSuccess with 3 received and 2 new turns on the button and
        // newChallengesObject, and number shows "2"; ReceiveSuccess with 0 received shows only
        // noChallengeLabel; any other state hides both the button and the label.
        bool received = (state == ChallengeState.ReceiveSuccess);
        bool empty = (BustAFriendManager.receivedChallenges.Count == 0);

        bool activeState = (received && !empty);
        noChallengeLabel.enabled = (received && empty);

        button.active = activeState;

        if (activeState)
        {
            button.active = true;

            int count = BustAFriendManager.newChallengesCount;

            bool hasNew = (count != 0);
            newChallengesObject.SetActiveRecursively(hasNew);
            noNewChallengesObject.SetActiveRecursively(!hasNew);

            if (hasNew)
            {
                number.text = string.Format("{0}", count);
            }
        }
        else
        {
            button.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Refreshes on enable so the view matches the current state and challenge counts even if they
    /// changed while it was inactive.
    /// </summary>
    private void OnEnable()
    {
        ChangeState();
    }
}
