/// <summary>
/// Enumerates game modes; None is -1 and ModeCount is three, the number of modes numbered zero to
/// two.
/// </summary>
public enum GameMode
{
	None = -1,
	Survival = 0,
	Quest = 1,
	BustAFriend = 2,
	ModeCount = 3
}
