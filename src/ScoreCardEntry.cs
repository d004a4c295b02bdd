/*
 * Fills one scroll entry with a friend's challenge result, built from a localized template, and
 * shows the friend's material on the texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreCardEntry : ScrollEntry
{
    [SerializeField]
    private UITexture texture;

    [SerializeField]
    private UILabel label;

    public void Change(BustAFriendManager.ScoreCard pScoreCard)
    {
        Dictionary<string, TGIAPI.Friend> rFriendsByID = BustAFriendManager.instance.friendsByID;
        // A card whose sender is not in friendsByID leaves the entry untouched.
        if (rFriendsByID.ContainsKey(pScoreCard.fromuser))
        {
            TGIAPI.Friend rFriend = rFriendsByID[pScoreCard.fromuser];
            // Tokens: `x is the friend's name, `y the formatted score, and `z the level named by
            // the card's world number.
            string sLocalizeCode = (pScoreCard.beaten)? "UI_CHALLENGE_BEAT" : "UI_CHALLENGE_NOBEAT";
            string sText = Localizer.GiveText(sLocalizeCode);
            sText = Localizer.ReplaceTokens(sText, "`x", rFriend.Name);
            sText = Localizer.ReplaceTokens(sText, "`y", Localizer.FormatScore(pScoreCard.score));
            sText = Localizer.ReplaceTokens(sText, "`z", Localizer.FormatLevel((LevelType)pScoreCard.world));
            label.text = sText;
            if (texture != null)
            {
                texture.material = rFriend.Mat;
            }
        }
    }
}
