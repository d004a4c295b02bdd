/// <summary>
/// Enumerates four priorities, First at zero through VeryLate at three, numbered in the order of
/// their names.
/// </summary>
public enum SymbolPriority
{
	First = 0,
	Default = 1,
	Late = 2,
	VeryLate = 3
}
