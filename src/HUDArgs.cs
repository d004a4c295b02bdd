/// <summary>
/// Base feedback arguments carrying a title and description, extended by QuestArgs.
/// </summary>
public class HUDArgs : TEArgs
{
    public string Title;
    public string Description;

    public HUDArgs(string Title, string Description, HUDFeedback.FeedbackType myFeedbackType) : base(myFeedbackType)
    {
        this.Description = Description;
        this.Title = Title;
    }
}
