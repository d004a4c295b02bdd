/*
 * Lists received score cards in a scroll screen, or shows the empty-scoreboard label instead when
 * there are none.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreCardScreen : ScrollScreen<ScoreCardEntry>
{
    [SerializeField]
    private UILabel label;

    public override void Activate(bool pValue)
    {
        List<BustAFriendManager.ScoreCard> rScoreboard = BustAFriendManager.scoreboard;
        bool hasNone = (rScoreboard.Count == 0);

        // The label follows the unfiltered scoreboard and is set even when the screen is being
        // deactivated.
        label.enabled = hasNone;
        
        if (pValue && !hasNone)
        {
            Dictionary<string, TGIAPI.Friend> rFriendsByID = BustAFriendManager.instance.friendsByID;
            List<BustAFriendManager.ScoreCard> sAvailables = new List<BustAFriendManager.ScoreCard>();
            // Only cards from known friends are kept, the same test that ScoreCardEntry.Change
            // applies, so every entry CreateList builds is filled in scoreboard order.
            foreach (BustAFriendManager.ScoreCard rScoreCard in rScoreboard)
            {
                if (rFriendsByID.ContainsKey(rScoreCard.fromuser))
                {
                    sAvailables.Add(rScoreCard);
                }
            }
            
            length = sAvailables.Count;
            CreateList();

            for (int index = 0; index < length; ++index)
            {
                list[index].Change(sAvailables[index]);
            }
        }

        base.Activate(pValue);
    }
}
