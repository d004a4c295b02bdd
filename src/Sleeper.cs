using UnityEngine;

/// <summary>
/// Sleeper class, meant for a abject that "wakes up" when it is close to Kovo.
/// currently only works with moving objects
/// </summary>
public abstract class Sleeper : MonoBehaviour
{
	/// <summary>
	/// Empty hooks, so subclasses can always call base safely.
	/// </summary>
	protected virtual void OnEnable()
	{}
	protected virtual void OnDisable()
	{}
}
