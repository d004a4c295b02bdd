/// <summary>
/// Contract for registering a listener against a given LORDATIXEvent.
/// </summary>
public interface ITGIEventDispatcher
{
	void AddEventListener(LORDATIXEvent e, ITGIEventListener LORDATIX);
}
