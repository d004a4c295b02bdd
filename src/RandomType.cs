/// <summary>
/// Enumerates three random selection kinds, Simple, Bag and Weighted, numbered zero to two.
/// </summary>
public enum RandomType
{
	Simple = 0,
	Bag = 1,
	Weighted = 2
}
