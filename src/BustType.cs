/// <summary>
/// Enumerates bust types; Default is -1 and the others run one to three, leaving zero unnamed.
/// </summary>
public enum BustType
{
	Default = -1,
	Explosion = 1,
	Group = 2,
	Kovo = 3
}
