/*
 * Displays the current social wait step as localized text on one label, and hides its children on
 * an interrupt. ChangeState follows the state that SocialWait passes to the linked widgets, and
 * each request and success step maps to its own text key.
 */
using UnityEngine;

public class SocialWaitLinked : SocialWidget
{
    [SerializeField]
    UILabel label;
    ActivateChildrenToggle toggle;

    protected override void Awake()
    {
        base.Awake();
        // The toggle must sit on the same GameObject, since the Interrupt case uses it.
        toggle = this.gameObject.GetComponent<ActivateChildrenToggle>();
    }

    protected override void ChangeState()
    {
        switch(state)
        {
            case SocialState.Interrupt:
                toggle.Activate(false);
                break;

            case SocialState.Timeout:
                label.text = Localizer.GiveText("UI_MAINMENU_WAIT_TIMEOUT");
                break;

            case SocialState.TokensRequest:
                label.text = Localizer.GiveText("UI_SOCIAL_WAIT_TOKENSRETRIEVE");
                break;

            case SocialState.TokensSuccess:
                label.text = Localizer.GiveText("UI_SOCIAL_WAIT_TOKENSSUCCESSFUL");
                break;

            case SocialState.FriendsRequest:
                label.text = Localizer.GiveText("UI_SOCIAL_WAIT_FRIENDSRETRIEVE");
                break;

            case SocialState.FriendsSuccess:
                label.text = Localizer.GiveText("UI_SOCIAL_WAIT_FRIENDSSUCCESSFUL");
                break;

            case SocialState.PersistRequest:
                label.text = Localizer.GiveText("UI_SOCIAL_WAIT_PERSISTRETRIEVE");
                break;

            case SocialState.UnlinkRequest:
                label.text = Localizer.GiveText("UI_SOCIAL_WAIT_UNLINKRETRIEVE");
                break;

            case SocialState.UnlinkSuccess:
                label.text = Localizer.GiveText("UI_SOCIAL_WAIT_UNLINKSUCCESSFUL");
                break;

            // Failure steps and any other unlisted step show GetErrors(); for failures, Confirm in
            // SocialWait has already stored the reply's error keys.
            default:
                label.text = GetErrors();
                break;
        }
    }
}
