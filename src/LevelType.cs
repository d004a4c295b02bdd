/// <summary>
/// Enumerates level types; PlayableLevelCount is four, the number of values numbered zero to three.
/// </summary>
public enum LevelType
{
	Mine = 0,
	Engineering = 1,
	Orbit = 2,
	Transition = 3,
	PlayableLevelCount = 4,
	Menu = 5,
	Unknown = 6
}
