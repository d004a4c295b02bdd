/// <summary>
/// Quest feedback arguments: title, description and quest type, for HUDFeedback's quest handlers.
/// </summary>
public class QuestArgs : HUDArgs
{
    public Quest.Type myQuestType;
    public QuestArgs(Quest.Type myQuestType, string Title, string Description, HUDFeedback.FeedbackType myFeedbackType)
        : base(Title, Description, myFeedbackType)
    {
        this.myQuestType = myQuestType;
    }
}
