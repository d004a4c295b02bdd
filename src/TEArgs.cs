/*
 * Event arguments carrying the FeedbackType that HUDFeedback dispatches on.
 */
using System;

public class TEArgs : EventArgs
{
    public TEArgs(HUDFeedback.FeedbackType myFeedbackType)
	{
		this.myFeedbackType = myFeedbackType;
	}
	
    public HUDFeedback.FeedbackType myFeedbackType;
}
