/*
 * Shows a quest level's total of completed quests and one progress rating per index. ChangeState,
 * also run at Awake, sums CountCompletedByLevel over the rating indices and passes each index's
 * progress to its rating.
 */
using UnityEngine;

///<summary>
///Represents a Quest level. Referenced in WorldSelect.
///</summary>
public class WorldQuest : LoginWidget
{
    const string BLANK_STRING = "---------";

    [SerializeField]
    UILabel number;

    [SerializeField]
    QuestRating[] ratings;

    [SerializeField]
    LevelType levelType = LevelType.Unknown;


    protected override void Awake()
    {
        base.Awake();
        ChangeState();
    }

    protected override void ChangeState()
    {
        int totalCompleted = 0;
        for(int i = 0; i < ratings.Length; ++i)
        {
            totalCompleted += QuestManager.CountCompletedByLevel(levelType, i);
            float progress = QuestManager.Progress(levelType, i);
            ratings[i].SetValue(progress);
        }
        number.text = string.Format("{0}", totalCompleted);
    }
}
