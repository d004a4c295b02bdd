/// <summary>
/// Enumerates comparison conditions; None is an alias sharing value zero with IsSet.
/// </summary>
public enum BFlagCondition
{
	IsSet = 0,
	GTE = 1,
	GT = 2,
	LTE = 3,
	LT = 4,
	EQ = 5,
	Approx = 6,
	None = IsSet
}
