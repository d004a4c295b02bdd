/*
 * Turns its child objects on while friends are being requested and off on success or interrupt.
 * When telegraph is set, it also shows progress text in a label.
 */
using UnityEngine;

[RequireComponent(typeof(ActivateChildrenToggle))]
public class GetFriendsLock : SocialWidget
{
    [SerializeField]
    private UILabel label;

    [SerializeField]
    private bool telegraph;

    private ActivateChildrenToggle toggle;

    protected override void Awake()
    {
        base.Awake();
        toggle = gameObject.GetComponent<ActivateChildrenToggle>();
    }
    
    protected override void ChangeState()
    {
        // Without telegraph, the label is visible only during PersistRequest.
        label.enabled = (telegraph || 
            (state == SocialState.PersistRequest));

        switch (state)
        {
            case SocialState.FriendsRequest:
                print("wut");
                toggle.Activate(true);
                break;
            case SocialState.FriendsSuccess:
            case SocialState.Interrupt:
                toggle.Activate(false);
                break;
        }

        if (!telegraph)
        {
            return;
        }

        // Any state not listed here leaves the label text unchanged.
        switch (state)
        {
            case SocialState.FriendsRequest:
                label.text = Localizer.GiveText("UI_SOCIAL_WAIT_FRIENDSRETRIEVE");
                break;
            case SocialState.FriendsSuccess:
                label.text = Localizer.GiveText("UI_SOCIAL_WAIT_FRIENDSSUCCESSFUL");
                break;
        }
    }

    /// <summary>
    /// On re-enable, the toggle is set from the current state alone, so the children are active
    /// only for FriendsRequest or PersistRequest.
    /// </summary>
    public void OnEnable()
    {
        toggle.Activate(
            (state == SocialState.FriendsRequest) || 
            (state == SocialState.PersistRequest));
    }
}
