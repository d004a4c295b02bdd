/// <summary>
/// Enumerates damage types, with None at zero, so an unset value reads as None.
/// </summary>
public enum DamageType
{
	None = 0,
	Falling = 1,
	Indestructible = 2,
	Wall = 3
}
