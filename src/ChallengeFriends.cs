/*
 * Chooses which of three panels to show from login and social-link state, then fetches friends and
 * received challenges before filling the list entries. In the fully linked case, Activate(true)
 * hides all panels and turns off the collider toggle. It requests friends only when none are
 * cached, and then requests challenges. ReceiveResponse shows the challenges panel and calls
 * FillList, which puts challenges from known friends first and fills the remaining slots with
 * random friends. ReceiveEnd, the end callback of the requests, turns input back on.
 */
using UnityEngine;
using System.Collections.Generic;

using TGIAPI;

[RequireComponent(typeof(ColliderToggle))]
public class ChallengeFriends : ActivateChildrenToggle
{
    public class Data
    {
        public string userID;
        public int score;
        public MessageStatus status = MessageStatus.READ;
    }

    [SerializeField]
    private ChallengeFriendsEntry[] entries;

    [SerializeField]
    private ActivateChildrenToggle offlinePanel;

    [SerializeField]
    private ActivateChildrenToggle challengesPanel;

    [SerializeField]
    private ActivateChildrenToggle socialPanel;

    [SerializeField]
    private ScoreCardScreen scoreCardScreen;

    private ColliderToggle toggle;

    /// <summary>
    /// Copy of the friends list made in FillList: friends already shown with a challenge are taken
    /// out, and RandomFriend removes each pick so picks do not repeat while it lasts.
    /// </summary>
    private List<TGIAPI.Friend> randomFriends;

    private void Awake()
    {
        toggle = gameObject.GetComponent<ColliderToggle>();
    }

    public override void Activate (bool pValue)
    {
        if (pValue)
        {
            if (!LoginWidget.state)
            {
                offlinePanel.Activate(true);
                socialPanel.Activate(false);
                challengesPanel.Activate(false);
            }
            else if(!SocialWidget.IsAnySocialLinked())
            {
                offlinePanel.Activate(false);
                socialPanel.Activate(true);
                challengesPanel.Activate(false);
            }
            else
            {
                offlinePanel.Activate(false);
                socialPanel.Activate(false);
                challengesPanel.Activate(false);
                
                toggle.ComponentEnable(false);
                
                // Challenges are requested directly when friends are already cached, because
                // FillList matches challenge senders through friendsByID.
                if(BustAFriendManager.instance.friends.Count == 0)
                {
                    SocialWait.GetFriends(FriendsResponse, null);
                }
                else
                {
                    ChallengeWait.ReceiveChallenges(ReceiveResponse, ReceiveEnd);
                }
            }
        }
        else
        {
            offlinePanel.Activate(false);
            socialPanel.Activate(false);
            challengesPanel.Activate(false);
        }
    }

    /// <summary>
    /// Moves on to the challenge request only on a successful ResponseObject; anything else just
    /// re-enables input via ReceiveEnd.
    /// </summary>
    private void FriendsResponse (object pObject)
    {
        ResponseObject iResponse = pObject as ResponseObject;
        if (iResponse == null)
        {
            ReceiveEnd();
            return;
        }
 
        if (iResponse.success)
        {
            ChallengeWait.ReceiveChallenges(ReceiveResponse, ReceiveEnd);
        }      
        else
        {
            ReceiveEnd();
        }
    }

    /// <summary>
    /// Picks from randomFriends while it has entries and removes the pick; once it is empty, picks
    /// come from the full friends list without removal, so friends can repeat.
    /// </summary>
    private Friend RandomFriend ()
    {
        bool retrieved = false;
        List<Friend> friends;

        if (randomFriends != null && randomFriends.Count > 0)
        {
            friends = randomFriends;
            retrieved = true;
        }
        else
        {
            friends = BustAFriendManager.instance.friends;
        }

        int iFriend = Random.Range(0, friends.Count);
        
        Friend iChoice = friends[iFriend];
        if (retrieved)
        {
            friends.RemoveAt(iFriend);
        }
        return iChoice;
    }

    private void FillList ()
    {
        Dictionary<string, Challenge> iChallenges = BustAFriendManager.receivedChallenges;

        List<Challenge> iChallengeKeys = new List<Challenge>();
        iChallengeKeys.AddRange(iChallenges.Values);
        
        // Only as many challenges as entries are examined, and senders missing from friendsByID
        // are skipped. For example, 5 entries and 3 challenges with one unknown sender fill 2
        // entries, leaving 3 for random friends.
        int iCount = Mathf.Min(entries.Length, iChallenges.Count);
        
        int iIndex = 0;

        randomFriends = new List<Friend>(BustAFriendManager.instance.friends);

        for (int i = 0; i < iCount; i ++)
        {
            Challenge iChallenge = iChallengeKeys[i];

            Friend iFriend;
            if (BustAFriendManager.instance.friendsByID.TryGetValue(iChallenge.fromuser, out iFriend))
            {
                entries[iIndex].Change(iChallenge);
                iIndex ++;

                randomFriends.Remove(iFriend);
            }
        }

        // Remaining entries are filled with random friends to challenge, while there are any.
        while (iIndex < entries.Length && BustAFriendManager.instance.friends.Count > 0)
        {
            entries[iIndex].Change(RandomFriend());
            iIndex ++;
        }
    }

    private void ReceiveResponse (object pObject)
    {
        // Anything that is not a ResponseObject is ignored. In BustAFriend mode the score card is
        // activated or deactivated to match success.
        ResponseObject iResponse = pObject as ResponseObject;
        if (iResponse == null)
        {
            return;
        }

        if (iResponse.success)
        {
            challengesPanel.Activate(true);        
            FillList();
        }
        
        if (LevelManager.mode == GameMode.BustAFriend)
        {
            scoreCardScreen.Activate(iResponse.success);
        } 
    }

    private void ReceiveEnd ()
    {
        toggle.ComponentEnable(true);
    }
}
