/// <summary>
/// Enumerates zone effect times; OnExit implicitly takes value one after OnEnter at zero.
/// </summary>
public enum ZoneEffectTime
{
	OnEnter = 0,
	OnExit
}
