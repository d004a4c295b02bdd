/*
 * Starts a social login in SocialAppBrowser. Once the browser reports success, it fetches all
 * social data; on success it repopulates the friend screen, and it sends OnSend messages on
 * success and at the end. It also refreshes the Facebook widget from the player's token when
 * tokens arrive or a service is unlinked.
 */
using UnityEngine;

public class SocialForm : SocialWidget
{
    [SerializeField]
    private ActivateChildrenToggle wait;
    
    protected override void ChangeState()
    {
        TGIAPI.PlayerInfo player = Profile.current.thePlayer;

        if ((state == SocialState.TokensSuccess) ||
            (state == SocialState.UnlinkSuccess))
            {
                FacebookWidget.ChangeStates(player.facebookToken);
            }
    }

    private void OnEnable()
    {
        if (wait != null)
        {
            wait.Activate(false);
        }
    }

    public void SocialLogin(string pURL)
    {
        // BrowserResponse is the success delegate, so social data is fetched only after the login
        // redirect.
        SocialAppBrowser.Load_URL(pURL, null, BrowserResponse);
    }

    private void BrowserResponse()
    {
        BustAFriendManager.GetAllSocialData(SocialResponse, SocialEnd);
    }

    private void SocialResponse(object pObject)
    {
        TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
        if (response == null)
        {
            return;
        }
        if (response.success)
        {
            SelectFriendScreen.Populate();
            // DontRequireReceiver stops Unity from logging an error when no component handles
            // OnSend.
            SendMessage("OnSend", "ResponseSuccess", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void SocialEnd()
    {
        SendMessage("OnSend", "End", SendMessageOptions.DontRequireReceiver);
    }
}
