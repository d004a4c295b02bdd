/*
 * Runs the social account requests for tokens, friends and unlinking against TGIAPI while a shared
 * wait panel shows their progress. Each public call activates a timeout sequence on the lazily
 * created singleton and starts the request as a coroutine on it. The reply's callback then
 * activates a success or failure sequence in its place. OnStateChange passes each step's
 * SocialState to the linked SocialWidget displays. GetTokensAndFriends chains a friend request
 * after tokens when a network is linked, and an empty friend list triggers one persist-and-retry
 * pass, carried by the static callbacks and the persisted flag.
 */
using UnityEngine;
using System;

// Should use this class for all twitter, facebook, kongregate, lordatix accounts etc.

public class SocialWait : WaitPanel<SocialWait.Key, SocialState, SocialWidget, SocialWait>
{
    /// <summary>
    /// Selects a registered step sequence in mStates: timeout keys show a request step then a
    /// timeout step, and success and failure keys show one result step.
    /// </summary>
    public enum Key
    {
        Interrupt,

        TokenTimeout,
        TokenSuccess,
        TokenFailure,

        FriendTimeout,
        FriendSuccess,
        FriendFailure,

        PersistTimeout,
        PersistInterrupt,

        UnlinkTimeout,
        UnlinkSuccess,
        UnlinkFailure
    }

    /// <summary>
    /// These callbacks are kept across asynchronous steps: TokensResponse forwards them to
    /// GetFriends, and the persist retry in OnStateChange reuses them.
    /// </summary>
    static LORDATIXResponseDelegate responseDel;
    static StateEndDelegate endDel;
    // Whether the friend request now running is the persist retry.
    static bool persisted;

    /// <summary>
    /// Runs before the first use of any SocialWait static member, so the sequences exist before any
    /// Activate; Dictionary.Add throws on a repeated key, so each key is registered once.
    /// </summary>
    static SocialWait()
    {
        // timeoutDurations gives a request step 10 seconds, then shows its timeout step for 1
        // second; telegraphDurations shows a single result step for 1 second.
        float[] timeoutDurations = new float[] {10.0f, 1.0f};
        float[] telegraphDurations = new float[] {1.0f};

        // Shown by the inherited Interrupt, which SocialWaitLinked answers by hiding its children.
        interruptState = SocialState.Interrupt;

        mStates.Add(Key.TokenTimeout, new StateData(timeoutDurations, new SocialState[] {SocialState.TokensRequest,
                                                                                         SocialState.Timeout}));
        mStates.Add(Key.TokenSuccess, new StateData(telegraphDurations, new SocialState[] {SocialState.TokensSuccess}));
        mStates.Add(Key.TokenFailure, new StateData(telegraphDurations, new SocialState[] {SocialState.TokensFailure}));

        mStates.Add(Key.FriendTimeout, new StateData(timeoutDurations, new SocialState[] {SocialState.FriendsRequest,
                                                                                          SocialState.Timeout}));
        mStates.Add(Key.FriendSuccess, new StateData(telegraphDurations, new SocialState[] {SocialState.FriendsSuccess}));
        mStates.Add(Key.FriendFailure, new StateData(telegraphDurations, new SocialState[] {SocialState.FriendsFailure}));

        mStates.Add(Key.PersistTimeout, new StateData(timeoutDurations, new SocialState[] {SocialState.PersistRequest,
                                                                                           SocialState.PersistTimeout}));

        mStates.Add(Key.UnlinkTimeout, new StateData(timeoutDurations, new SocialState[] {SocialState.UnlinkRequest,
                                                                                          SocialState.Timeout}));
        mStates.Add(Key.UnlinkSuccess, new StateData(telegraphDurations, new SocialState[] {SocialState.UnlinkSuccess}));
        mStates.Add(Key.UnlinkFailure, new StateData(telegraphDurations, new SocialState[] {SocialState.UnlinkFailure}));
    }

    public static void GetTokens(LORDATIXResponseDelegate response = null,
                            StateEndDelegate end = null)
    {
        // The timeout sequence starts before the request, so the success or failure sequence that
        // the reply activates replaces it. ConfirmTokens + response yields a delegate that calls
        // ConfirmTokens first, then the caller's response, and is just ConfirmTokens when response
        // is null.
        singleton.Activate(Key.TokenTimeout, end);
        singleton.StartCoroutine(TGIAPI.instance.GetTokens(ConfirmTokens + response));
    }

    static void ConfirmTokens(object pObject)
    {
        Confirm(Key.TokenSuccess, Key.TokenFailure, pObject);
    }

    public static void GetTokensAndFriends(LORDATIXResponseDelegate pResponse = null,
                                StateEndDelegate pEnd = null)
    {
        // Unlike GetTokens, the caller's callbacks are stored and only TokensResponse gets the
        // reply, so a friend request can follow before the caller hears back.
        singleton.Activate(Key.TokenTimeout, pEnd);
        responseDel = pResponse;
        endDel = pEnd;
        singleton.StartCoroutine(TGIAPI.instance.GetTokens(new LORDATIXResponseDelegate(TokensResponse)));
    }

    static void TokensResponse(object pObject)
    {
        TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
        // A reply that is not a ResponseObject is ignored, leaving the timeout sequence to run
        // out.
        if(response == null)
            return;

        if(response.success)
        {
            singleton.Activate(Key.TokenSuccess);
            // GetFriends at once activates FriendTimeout, cutting the one-second success step
            // short; the caller's response then comes from ConfirmFriends instead of here.
            if(SocialWidget.IsAnySocialLinked())
                SocialWait.GetFriends(responseDel, endDel);
            else if(responseDel != null)
                responseDel(pObject);
        }
        else
        {
            singleton.Activate(Key.TokenFailure);
            if(responseDel != null)
                responseDel(pObject);
        }
    }

    public static void GetFriends(LORDATIXResponseDelegate pResponse = null,
                                StateEndDelegate pEnd = null)
    {
        if(!SocialWidget.IsAnySocialLinked())
            throw new Exception("Attempting to call GetFriends without any tokens");

        Debug.Log("Getting Friends");
        responseDel = pResponse;
        endDel = pEnd;
        // Each outside call starts a fresh attempt that may take one persist retry.
        persisted = false;
        singleton.Activate(Key.FriendTimeout, pEnd);
        singleton.StartCoroutine(TGIAPI.instance.GetFriends(new LORDATIXResponseDelegate(ConfirmFriends)));
    }

    static void ConfirmFriends(object pObject)
    {
        // An empty friend list counts as not ready yet: the persist sequence runs and, when its
        // timeout step is reached, calls GetFriends once again; that retry's answer is confirmed as
        // it is, friends or none.
        if(BustAFriendManager.instance.friends.Count == 0 && !persisted)
            singleton.Activate(Key.PersistTimeout);
        else
        {
            Confirm(Key.FriendSuccess, Key.FriendFailure, pObject);
            if(responseDel != null)
                responseDel(pObject);
        }
    }

    public static void UnlinkService(string pService,
                                     LORDATIXResponseDelegate pResponse = null,
                                     StateEndDelegate pEnd = null)
    {
        singleton.Activate(Key.UnlinkTimeout, pEnd);
        singleton.StartCoroutine(TGIAPI.instance.PostUnlinkSocialService(ConfirmUnlink + pResponse, pService));
    }

    static void ConfirmUnlink(object pObject)
    {
        Confirm(Key.UnlinkSuccess, Key.UnlinkFailure, pObject);
    }

    /// <summary>
    /// Shared by the token, friend and unlink replies. The error keys are stored before the failure
    /// sequence is activated, so its step can show them through the linked widgets.
    /// </summary>
    static void Confirm(SocialWait.Key pSuccess,
                        SocialWait.Key pFailure,
                        object pObject)
    {
        TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
        if(response == null)
            return;

        if(response.success)
        {
            singleton.Activate(pSuccess);
        }
        else
        {
            LinkedWait<SocialState, SocialWidget>.errorCodes = response.errors.Keys;
            singleton.Activate(pFailure);
        }
    }

    protected override void OnStateChange(SocialState pState)
    {
        // Reaching the persist timeout step restarts the friend request once with the stored
        // callbacks instead of showing a timeout.
        if(pState == SocialState.PersistTimeout)
        {
            // GetFriends clears persisted, so the flag is set only after it returns.
            SocialWait.GetFriends(responseDel, endDel);
            persisted = true;
        }
        else
            base.OnStateChange(pState);
    }
}
