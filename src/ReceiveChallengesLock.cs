/*
 * Turns its child objects on while challenges are being requested and off on success or interrupt,
 * with optional progress text when telegraph is set.
 */
using UnityEngine;

public class ReceiveChallengesLock : ChallengeWaitLinked
{
    [SerializeField]
    private UILabel label;

    [SerializeField]
    private bool telegraph;

    protected ActivateChildrenToggle toggle;

    protected override void Awake()
    {
        base.Awake();
        toggle = gameObject.GetComponent<ActivateChildrenToggle>();
    }

    protected override void ChangeState()
    {
        // The label is hidden in every state unless telegraph is set.
        label.enabled = telegraph;

        // Failure and Timeout states leave the toggle as it was.
        switch (state)
        {
            case ChallengeState.ReceiveRequest:
                toggle.Activate(true);
                break;
            case ChallengeState.Interrupt:
            case ChallengeState.ReceiveSuccess:
                toggle.Activate(false);
                break;
        }

        if (!telegraph)
        {
            return;
        }

        switch (state)
        {
            case ChallengeState.ReceiveRequest:
                label.text = Localizer.GiveText("UI_CHALLENGE_WAIT_RECEIVERETRIEVE");
                break;
            case ChallengeState.ReceiveSuccess:
                label.text = Localizer.GiveText("UI_CHALLENGE_WAIT_RECEIVESUCCESSFUL");
                break;
        }
    }
}
