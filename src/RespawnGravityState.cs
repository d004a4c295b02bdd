/// <summary>
/// Enumerates respawn gravity options, with NoChange at zero as the unset value.
/// </summary>
public enum RespawnGravityState
{
	NoChange = 0,
	AlwaysNormal = 1,
	AlwaysFlipped = 2
}
