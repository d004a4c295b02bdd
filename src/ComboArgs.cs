/// <summary>
/// Feedback arguments holding a combo value; the one-argument constructor fixes the type to
/// BUSTCOMBO.
/// </summary>
public class ComboArgs : TEArgs
{
	public float combo;
	
    public ComboArgs(float myCombo, HUDFeedback.FeedbackType myFeedbackType) : base(myFeedbackType)
    {
		combo = myCombo;
    }
	public ComboArgs(float myCombo) : base(HUDFeedback.FeedbackType.BUSTCOMBO)
	{
		combo = myCombo;
	}
}
