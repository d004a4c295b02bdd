/// <summary>
/// Enumerates damage subtypes numbered zero to four, with None last at four.
/// </summary>
public enum DamageSubType
{
	Impact = 0,
	Electricity = 1,
	Fire = 2,
	OuterSpace = 3,
	None = 4
}
