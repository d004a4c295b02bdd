/// <summary>
/// Enumerates three conditions; Exists shares value zero with Ever, so they compare equal.
/// </summary>
public enum BSignalCondition
{
	Ever = 0,
	NewerThan = 1,
	OlderThan = 2,
	Exists = Ever
}
