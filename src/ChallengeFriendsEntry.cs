/*
 * Shows one slot of the challenge list: either a received challenge with its score, or a friend
 * the player can challenge. Both public Change overloads store a Challenge and then use the
 * private Change to fill in the name, picture, score and new-challenge marker. A click checks that
 * the world is unlocked and selects the sender as the opponent. It then either loads the level
 * fresh in BustAFriend mode or sends an in-place restart.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayerPrefs = LORDATIXLibrary.CasualPlayerPrefs;

using TGIAPI;

public class ChallengeFriendsEntry : MonoBehaviour
{
    [SerializeField]
    private UILabel scoreLabel;

    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UITexture image;

    [SerializeField]
    private GameObject newChallengePanel;

    [SerializeField]
    private GameObject challengeThemPanel;

    [SerializeField]
    private GameObject scorePanel;

    [SerializeField]
    private PurchasePopup challengeRestriction;

    private Challenge challenge;

    /// <summary>
    /// Hides the name, picture and all three panels until a Change call fills the slot.
    /// </summary>
    private void OnEnable()
    {
        Show(false);
        newChallengePanel.SetActiveRecursively(false);
        challengeThemPanel.SetActiveRecursively(false);
        scorePanel.SetActiveRecursively(false);
    }

    private void Show (bool pValue)
    {
        nameLabel.enabled = pValue;
        image.enabled = pValue;
    }

    public void Change (Friend pFriend)
    {
        // Builds a placeholder challenge with the friend as sender, the current world and
        // difficulty, and score 0. The display and click code then treat it like a received
        // challenge.
        challenge = new Challenge(pFriend.ID, null, null, (int)LevelManager.currentLevelType, Profile.current.difficulty, 0, null, MessageStatus.READ, null, false, 0, 0);

        Change();

        scorePanel.SetActiveRecursively(false);
        challengeThemPanel.SetActiveRecursively(true);
    }

    public void Change (Challenge pChallenge)
    {
        challenge = pChallenge;

        Change();
        
        challengeThemPanel.SetActiveRecursively(false);
        scorePanel.SetActiveRecursively(true);
    }

    private void Change()
    {
        Show(true);

        Dictionary<string, Friend> iFriendsByID = BustAFriendManager.instance.friendsByID;
        // Name and picture are set only for a known sender; otherwise the previous text stays.
        if (iFriendsByID.ContainsKey(challenge.fromuser))
        {
            Friend iFriend = iFriendsByID[challenge.fromuser];

            image.material = iFriend.Mat;

            nameLabel.text = Localizer.FormatUsername(iFriend.FirstName, 16);
            nameLabel.text += "\n";
            nameLabel.text += Localizer.FormatUsername(iFriend.LastName, 16);
        }

        float iScore = challenge.score;
        scoreLabel.text = Localizer.FormatScore(iScore);

        // Any status other than READ shows the new-challenge marker.
        bool iActive = challenge.status != MessageStatus.READ;
        newChallengePanel.SetActiveRecursively(iActive);
    }

    /// <summary>
    /// True when the mode, world or difficulty differs from the challenge's, which needs a full
    /// level load instead of a restart.
    /// </summary>
    private bool IsHardRestart()
    {
        return LevelManager.mode != GameMode.BustAFriend || (int)LevelManager.currentLevelType != challenge.world || Profile.current.difficulty != challenge.difficulty; 
    }

    private void OnClick()
    {
        LevelType iWorld = (LevelType)challenge.world;
        if (!UnlockManager.IsUnlocked(iWorld, LevelManager.mode, true))
        {
            challengeRestriction.OnActivate(PurchasePopup.Type.LockedChallenge);
            return;            
        }
        
        BustAFriendManager.ClearSelectedFriends();
        BustAFriendManager.AddSelectedFriend(challenge.fromuser, challenge.score);

        BustAFriendManager.UpdateChallenges(StartCoroutine, challenge.GUID);

        if (IsHardRestart())
        {
            LevelManager.mode = GameMode.BustAFriend;

            Profile.current.difficulty = challenge.difficulty;
            LevelManager.GotoLevel(iWorld, true);

            return;
        }

        SendMessage("OnSend", "OnRestart");       
    }
}
