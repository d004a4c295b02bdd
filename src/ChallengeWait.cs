/*
 * Drives a wait panel through challenge requests to the TGIAPI service. The static constructor
 * maps each Key to a sequence of ChallengeState values with durations. ReceiveChallenges and
 * SendChallenge activate the matching timeout sequence and start the request coroutine. The
 * response callback first runs ConfirmReception or ConfirmSend, which switches the panel to the
 * success or failure key, and then any caller-supplied delegate. On failure the response's error
 * keys go into the shared errorCodes field, where the linked views below can show them.
 */
using UnityEngine;

public class ChallengeWait : WaitPanel<ChallengeWait.Key, ChallengeState, ChallengeWaitLinked, ChallengeWait>
{
    public enum Key
    {
        ReceiveTimeout,
        ReceiveSuccess,
        ReceiveFailure,

        SendTimeout,
        SendSuccess,
        SendFailure
    }

    static ChallengeWait()
    {
        // Each durations array has as many entries as the state array it is paired with: two for
        // the timeout keys, which show the request state and then Timeout, and one for the
        // single-state outcome keys.
        float[] timeoutDurations = { 10.0f, 1.0f };
        float[] telegraphDurations = { 1.0f };

        // The lock and text views in this file deactivate their child toggle when they receive
        // this state.
        interruptState = ChallengeState.Interrupt;

        mStates.Add(Key.ReceiveTimeout, new StateData(timeoutDurations, new[] { ChallengeState.ReceiveRequest, ChallengeState.Timeout }));
        mStates.Add(Key.ReceiveSuccess, new StateData(telegraphDurations, new[] { ChallengeState.ReceiveSuccess }));
        mStates.Add(Key.ReceiveFailure, new StateData(telegraphDurations, new[] { ChallengeState.ReceiveFailure }));

        mStates.Add(Key.SendTimeout, new StateData(timeoutDurations, new[] { ChallengeState.SendRequest, ChallengeState.Timeout }));
        mStates.Add(Key.SendSuccess, new StateData(telegraphDurations, new[] { ChallengeState.SendSuccess }));
        mStates.Add(Key.SendFailure, new StateData(telegraphDurations, new[] { ChallengeState.SendFailure }));
    }

    public static void ReceiveChallenges(LORDATIXResponseDelegate response = null, StateEndDelegate end = null)
    {
        // Activation comes before the coroutine so the request state is already showing when a
        // response arrives; end goes to Activate, not to the request.
        singleton.Activate(Key.ReceiveTimeout, end);
        // ConfirmReception + response builds a multicast delegate that runs ConfirmReception
        // first, so the panel state changes before the caller's handler runs; with a null response
        // it is just ConfirmReception.
        singleton.StartCoroutine(TGIAPI.instance.GetHandleMessages(ConfirmReception + response));
    }

    public static void SendChallenge(TGIAPI.Challenge pChallenge, string pService, LORDATIXResponseDelegate response = null, StateEndDelegate end = null)
    {
        // Same pattern as ReceiveChallenges but with the SendTimeout sequence; pChallenge and
        // pService go straight to the API call.
        singleton.Activate(Key.SendTimeout, end);
        singleton.StartCoroutine(TGIAPI.instance.SendChallenge(ConfirmSend + response, pChallenge, pService));
    }

    private static void ConfirmReception(object pObject)
    {
        // A null argument or one that is not a ResponseObject is ignored, and the panel keeps
        // whatever state it already had.
        TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
        if (response == null)
        {
            return;
        }
        if (response.success)
        {
            singleton.Activate(Key.ReceiveSuccess);
        }
        else
        {
            // Only the keys of the errors dictionary are kept; ChallengeWaitLinkedText shows
            // GetErrors() for any unmatched state, which includes ReceiveFailure.
            LinkedWait<ChallengeState, ChallengeWaitLinked>.errorCodes = response.errors.Keys;
            singleton.Activate(Key.ReceiveFailure);
        }
    }

    private static void ConfirmSend(object pObject)
    {
        TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
        if (response == null)
        {
            return;
        }
        if (response.success)
        {
            singleton.Activate(Key.SendSuccess);
        }
        else
        {
            // Writes the same static errorCodes field as ConfirmReception, so the latest failure
            // of either kind replaces the earlier one.
            LinkedWait<ChallengeState, ChallengeWaitLinked>.errorCodes = response.errors.Keys;
            singleton.Activate(Key.SendFailure);
        }
    }
}

/// <summary>
/// Binds LinkedWait to ChallengeState so that ChallengeWait can drive these views; it adds no
/// members.
/// </summary>
public abstract class ChallengeWaitLinked : LinkedWait<ChallengeState, ChallengeWaitLinked>
{
}

public class ChallengeWaitLinkedText : ChallengeWaitLinked
{
    [SerializeField]
    protected UILabel label;

    /// <summary>
    /// Fetched in Awake from the same GameObject; here it is used only to hide the children on
    /// Interrupt.
    /// </summary>
    private ActivateChildrenToggle toggle;

    protected override void Awake()
    {
        base.Awake();
        toggle = gameObject.GetComponent<ActivateChildrenToggle>();
    }

    protected override void ChangeState()
    {
        switch (state)
        {
            case ChallengeState.Interrupt:
                toggle.Activate(false);
                break;
            case ChallengeState.Timeout:
                label.text = Localizer.GiveText("UI_MAINMENU_WAIT_TIMEOUT");
                break;
            case ChallengeState.ReceiveRequest:
                label.text = Localizer.GiveText("UI_CHALLENGE_WAIT_RECEIVERETRIEVE");
                break;
            case ChallengeState.ReceiveSuccess:
                label.text = Localizer.GiveText("UI_CHALLENGE_WAIT_RECEIVESUCCESSFUL");
                break;
            case ChallengeState.SendRequest:
                label.text = Localizer.GiveText("UI_CHALLENGE_WAIT_SENDRETRIEVE");
                break;
            case ChallengeState.SendSuccess:
                label.text = Localizer.GiveText("UI_CHALLENGE_WAIT_SENDSUCCESSFUL");
                break;
            default:
                // ReceiveFailure, SendFailure and any other unlisted state land here and show the
                // error text.
                label.text = GetErrors();
                break;
        }
    }
}
