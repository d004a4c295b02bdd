/// <summary>
/// Feedback arguments that carry only a feedback type, with no payload.
/// </summary>
public class BAMFArgs : TEArgs
{
    public BAMFArgs(HUDFeedback.FeedbackType myFeedbackType) : base(myFeedbackType)
    {
    }
}
