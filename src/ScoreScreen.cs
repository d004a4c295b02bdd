/*
 * Runs the end-of-run score screen for the three game modes. Display, called through the static
 * singleton, refreshes the purchase state (through online auth when online), does the mode's
 * immediate work such as leaderboard submission or challenge results, and starts a timer that
 * Awake sets up. When the timer fires OnDisplay, the screen opens, routes to the mode's content
 * and may show a purchase popup. Awake also destroys the sub-panels the current mode does not use,
 * and Pop cancels pending waits before the screen closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreScreen : DialogPanelWithFadeout
{
    /// <summary>
    /// Set by the Awake of the first ScoreScreen; later instances destroy themselves.
    /// </summary>
    private static ScoreScreen singleton = null;
    
    [SerializeField]
    private GameObject bust_A_FriendAndSurvival;

    [SerializeField]
    private GameObject bust_A_Friend;

    [SerializeField]
    private GameObject questAndSurvival;

    [SerializeField]
    private ScoreScreen_Quest quest;

    [SerializeField]
    private GameObject survival;

    [SerializeField]
    private GameObject buttonsPanel;

    [SerializeField]
    private ChallengeFriends challengeFriends;

    [SerializeField]
    private LeaderboardScreen leaderboardScreen;

    [SerializeField]
    private QuestSelectScreen questSelectScreen;

    [SerializeField]
    private PurchasePopup purchasePopup;

    private static uint mQuestsBeaten = 0;

    private SendMessageOnTime timeScript;

    [SerializeField]
    private float waitDuration = 1.5f;

    /// <summary>
    /// Setting this value also passes it on to HUDQuestsCompleted.
    /// </summary>
    public static uint questsBeaten
    {
        get
        {
            return mQuestsBeaten;
        }
        set
        {
            mQuestsBeaten = value;
            HUDQuestsCompleted.Change(mQuestsBeaten, false);
        }
    }


    public static void Display()
    {
        if (singleton == null)
        {
            return;
        }

        // Offline, ConfirmAuth runs at once with false; online, it runs when the auth coroutine
        // calls back.
        if (Profile.globals.isOnline == true)
        {
            singleton.StartCoroutine(TGIAPI.instance.Auth(ConfirmAuth));
        }
        else
        {
            ConfirmAuth(false);
        }

        // This runs immediately, without waiting for auth to finish.
        singleton.DisplayInternal();
    }

    private static void ConfirmAuth(object pObject)
    {
        // pObject must be a boxed bool.
        bool sResult = (bool)pObject;
        GameMode sMode = LevelManager.mode;

        // do not continue of a challenge (since it will not be unlocked)
        if (sResult == true && sMode == GameMode.BustAFriend)
        {
            return;
        }

        // Offline in BustAFriend mode, the result is false, so there is no early return: the game
        // is marked unpurchased and the unlock check below may restart the level.
        UnlockManager.SetIsPurchased(sResult, UnlockManager.isDeluxe);

        // If the current level and mode are no longer unlocked after the purchase state update,
        // the level restarts. A challenge run is checked as forced, as its start was.
        bool sRestart = !UnlockManager.IsUnlocked(LevelManager.currentLevelType, sMode, sMode == GameMode.BustAFriend);
        if (sRestart)
        {
            LevelManager.Restart();
        }
    }

    protected override void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
            base.Awake();

            // The timer sends OnDisplay to this object waitDuration seconds after DisplayInternal
            // calls its OnStart; until then it stays disabled.
            timeScript = gameObject.AddComponent<SendMessageOnTime>();
            timeScript.targetObjects.Add(gameObject);
            timeScript.messageName = "OnDisplay";
            timeScript.timeTrigger = waitDuration;
            timeScript.enabled = false;

            // The screen stays disabled until SetContent finishes.
            enabled = false;
            // Each mode keeps only its own panels. Survival keeps survival, questAndSurvival and
            // bust_A_FriendAndSurvival; Quest keeps quest and questAndSurvival; BustAFriend keeps
            // bust_A_Friend and bust_A_FriendAndSurvival.
            switch (LevelManager.mode)
            {
                case GameMode.Survival:
                Destroy(bust_A_Friend);
                Destroy(quest.gameObject);
                break;
                case GameMode.Quest:
                Destroy(bust_A_Friend);
                Destroy(bust_A_FriendAndSurvival);
                Destroy(survival);
                break;
                case GameMode.BustAFriend:
                Destroy(quest.gameObject);
                Destroy(questAndSurvival);
                Destroy(survival);
                break;
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Changes only the y of the buttons panel's local position; x and z are kept.
    /// </summary>
    void SetButtonPosition(float pValue)
    {
        Vector3 temp = buttonsPanel.transform.localPosition;
        temp.y = pValue;
        buttonsPanel.transform.localPosition = temp;
    }

    private void DisplayInternal()
    {
        switch (LevelManager.mode)
        {
            case GameMode.Survival:
            // A survival score goes to the leaderboard only when the player is logged in and the
            // score is a top score.
            if (LoginWidget.state == true)
            {
                LevelType sLevelType = LevelManager.currentLevelType;
                LevelData.Score sScore = Profile.current.GetLevel(sLevelType).score;
                
                if (sScore.IsTopScore())
                {
                    LeaderboardWait.AddScore(sLevelType, Profile.current.difficulty, sScore.last);
                }
            }
            break;
            case GameMode.BustAFriend:
            SetChallenges();
            break;
        }

        timeScript.OnStart();
    }

    private void SetChallenges()
    {
        // Both results are rebuilt from scratch on each run.
        BustAFriendManager.beaten = false;
        BustAFriendManager.beatChallenges.Clear();
        KovoScore rScore = KovoFinder.instance.kovoScore;
        // Each selected friend is keyed by the score to beat.
        foreach (KeyValuePair<int,TGIAPI.Friend> pair in BustAFriendManager.selectedFriends)
        {
            int sScore = (int)rScore.currentScore;

            int req = pair.Key;
            // The test is strictly greater, so tying a friend's score does not beat it; beaten
            // ends true if any friend is beaten.
            bool sBeat = (sScore > req);
            BustAFriendManager.beaten |= sBeat;

            TGIAPI.Friend rFriend = pair.Value;

            // The received challenge this run answered, whose GUID ChallengeWinForm marks DELETED.
            string sGUID = null;
            // If several received challenges match this friend and score, the last one enumerated
            // supplies the GUID; if none match, it stays null.
            foreach (TGIAPI.Challenge rReceived in BustAFriendManager.receivedChallenges.Values)
                if (rReceived.fromuser == rFriend.ID && rReceived.score == req)
                    sGUID = rReceived.GUID;

            TGIAPI.Challenge rChallenge = new TGIAPI.Challenge(
                Profile.current.thePlayer.userID,
                rFriend.ID,
                null,
                (int)LevelManager.currentLevelType,
                Profile.current.difficulty,
                sScore,
                null,
                TGIAPI.MessageStatus.UNREAD,
                sGUID,
                false,
                0,0
                );
            rChallenge.beaten = sBeat;

            if (sBeat)
            {
                BustAFriendManager.beatChallenges.Add(rFriend.Service, rChallenge);
                // Beating a required score of 0 does not earn the achievement point.
                if (req != 0)
                {
                    CheevoManager.AddPoints(CheevoType.BeatChallenge, 1);
                }
            }
            else
            {
                // A losing run with a score of 0 sends no challenge.
                if (sScore != 0)
                {
                    StartCoroutine(TGIAPI.instance.SendChallenge(null, rChallenge, "ingame"));
                }
            }
        }
    }

    protected override void Push()
    {
        Screen.showCursor = true;
        base.Push();
    }

    protected override void Pop()
    {
        // cancel any waits/delays
        AccountWait.Interrupt();
        SocialWait.Interrupt();
        ChallengeWait.Interrupt();
        LeaderboardWait.Interrupt();
        
        base.Pop();
        // The cursor is hidden after the base pop, just as Push shows it before the base push.
        Screen.showCursor = false;
    }

    /// <summary>
    /// Called by the timer: opens the screen, then fills its content and considers a sales pitch.
    /// </summary>
    private void OnDisplay()
    {
        SendMessage("OnSend", "Open");
        SetContent();

        CueSalesPitch();
    }

    private void CueSalesPitch()
    {
        // No popup is shown while PurchaseWidget.state is true; otherwise BustAFriend mode always
        // shows its popup.
        if (!PurchaseWidget.state)
        {
            if (LevelManager.mode == GameMode.BustAFriend)
            {
                purchasePopup.OnActivate(PurchasePopup.Type.BustAFriendDeath);
            }
            else
            {
                LevelData sLevelData = Profile.current.GetLevel(LevelManager.currentLevelType);
                // In Survival and Quest mode, whether to pitch depends on this level's run count
                // in the current mode.
                int sRunCount = sLevelData.GetRunCountByMode(LevelManager.mode);
                print("Run Count: " + sRunCount);

                if (SalesPitchFrequency(sRunCount, 5))
                {
                    purchasePopup.OnActivate(PurchasePopup.Type.SurvivalQuestDeath);
                }
            }
        }        
    }

    /// <summary>
    /// Returns true when pCount exceeds 1&lt;&lt;pBits (32 for 5 bits), or when every low bit from
    /// the lowest set bit up to bit pBits-1 is one. With 5 bits, 16 (10000), 24 (11000), 30 (11110)
    /// and 32 all pitch, while 20 (10100) fails at bit 3. A count of 0 has no set bit, so both
    /// loops fall through and the method returns true.
    /// </summary>
    private bool SalesPitchFrequency(int pCount, int pBits)
    {
        // version 1.0 - run 32 times, then only on multiples of 32
        // version 1.1 - 00001 00001, 00010 0001, 00101 0001, 01010 10001, etc..
        // e.g.- 7 (00111) times will have no pitch
        
        if (pCount > (1 << pBits))
        {
            return true;
        }

        // 1 bits at very start of the whole picture 
        int bit1 = 0;
        for (; bit1 < pBits; ++bit1)
        {
            int n = 1 << bit1;
            int o = pCount & n;
            if (o != 0)
            {
                break;
            }
        }
        
        // end of 1s are 00 pattern
        for (; bit1 < pBits; ++bit1)
        {
            // Every bit from the lowest set one up to pBits-1 must be set, or there is no pitch.
            int n = 1 << bit1;
            int o = pCount & n;
            if (o == 0)
            {
                return false;
            }
        }

        // valid score
        return true;
    }

    /// <summary>
    /// BustAFriend mode opens the win or lose view according to the beaten flag set in
    /// SetChallenges; Quest mode shows the quest tally and the quest select screen; Survival mode
    /// shows the leaderboard.
    /// </summary>
    private void SetContent()
    {
        if (LevelManager.mode == GameMode.BustAFriend)
        {
            if (BustAFriendManager.beaten)
            {
                SendMessage("OnSend", "OpenChallengeWin");
            }
            else
            {
                SendMessage("OnSend", "OpenChallengeLose");
            }
        }
        else if (LevelManager.mode == GameMode.Quest)
        {
            quest.SetValues(questsBeaten);
            questSelectScreen.Activate(true);
        }
        else if (LevelManager.mode == GameMode.Survival)
        {
            leaderboardScreen.Activate(true);
        }
        // The challenge-friends panel is offered in every mode except BustAFriend.
        challengeFriends.Activate(LevelManager.mode != GameMode.BustAFriend);
        enabled = true;
    }
}
