/// <summary>
/// Feedback arguments holding an achievement title and description alongside the feedback type.
/// </summary>
public class CheevoArgs : TEArgs
{
    public string Title;
    public string Description;
    public CheevoArgs(string Title, string Description, HUDFeedback.FeedbackType myFeedbackType) : base(myFeedbackType)
    {
        this.Title = Title;
        this.Description = Description;
    }
}
