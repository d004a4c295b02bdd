/*
 * Switches the bust-a-friend world panel between friend selection and received challenges, and
 * hides the world buttons while the panel is open. Opening shows challenges when any were
 * received. The toggle button, shown only in that case, flips between the screens through
 * SetScreen.
 */
using UnityEngine;

public class WorldBustAFriend : ActivateChildrenToggle
{
    [SerializeField]
    WorldSelectLocks worldButtons;

    [SerializeField]
    ActivateChildrenToggle purchasePanel;

    [SerializeField]
    UITexture background;

    [SerializeField]
    SelectFriendScreen selectFriends;

    [SerializeField]
    BustAFriendScreen challenges;

    [SerializeField]
    GameObject toggleButton;

    [SerializeField]
    UILabel toggleLabel;

    [SerializeField]
    GameObject difficultyPanel;

    bool challengesShown = false;

    public override void Activate(bool pValue)
    {
        background.enabled = pValue;
        if(pValue)
        {
            var showChallenges = BustAFriendManager.receivedChallenges.Count > 0;
            SetScreen(showChallenges);
            toggleButton.SetActiveRecursively(challengesShown);
        }
        else
        {
            selectFriends.Activate(false);
            challenges.Activate(false);
            toggleButton.SetActiveRecursively(false);
            // Closing restores the difficulty panel that SetScreen hides while challenges are
            // shown.
            difficultyPanel.SetActiveRecursively(true);
            purchasePanel.Activate(false);
        }

        worldButtons.Activate(!pValue);
    }

    void OnToggleChallenge()
    {
        SetScreen(!challengesShown);
        worldButtons.Activate(false);
    }

    void SetScreen(bool pValue)
    {
        challengesShown = pValue;

        difficultyPanel.SetActiveRecursively(!pValue);
        selectFriends.Activate(!pValue);
        challenges.Activate(pValue);
        // The label names the screen that the toggle switches to.
        toggleLabel.text = Localizer.GiveText((pValue) ? "UI_SOCIAL_SHOWFRIENDS" : "UI_SOCIAL_SHOWCHALLENGES");

        // The purchase panel appears whenever PurchaseWidget.state is false.
        purchasePanel.Activate(!PurchaseWidget.state);
    }
}
