/// <summary>
/// Enumerates five actions, Set, Add, Sub, Min and Max, numbered zero to four.
/// </summary>
public enum BFlagAction
{
	Set = 0,
	Add = 1,
	Sub = 2,
	Min = 3,
	Max = 4
}
