/*
 * Shows a survival level's best and last scores and whether each rating requirement has been
 * reached.
 */
using UnityEngine;

///<summary>
///Represents a Survival level. Referenced in WorldSelect.
///</summary>
public class WorldSurvival : LoginWidget
{
    const string BLANK_STRING = "---------";

    [SerializeField]
    UILabel highScore;

    [SerializeField]
    UILabel lastScore;

    [SerializeField]
    SurvivalRating[] ratings;

    [SerializeField]
    LevelType levelType = LevelType.Unknown;

    protected override void Awake()
    {
        base.Awake();
        ChangeState();
    }

    protected override void ChangeState()
    {
        LevelData.Score score = Profile.current.GetLevel(levelType).score;
        // A best score of exactly zero counts as never played, so both labels show the blank
        // string.
        if(score.highest != 0.0f)
        {
            highScore.text = Localizer.FormatScore(score.highest);
            lastScore.text = Localizer.FormatScore(score.last);
        }
        else
        {
            highScore.text = BLANK_STRING;
            lastScore.text = BLANK_STRING;
        }

        // Each rating compares the best score with its own requirement, and a rating whose
        // requirement exceeds the best score stays locked.
        for(int i = 0; i < ratings.Length; ++i)
            ratings[i].SetValue(score.highest, LevelManager.GetRatingRequirement(levelType, i));
    }
}
