public interface ITGIEventListener
{
	/// <summary>
	/// Receives the same LORDATIXEvent type that AddEventListener registers against.
	/// </summary>
	void ReceiveEvent(LORDATIXEvent e);
}
