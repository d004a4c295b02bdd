using UnityEngine;

/// <summary>
/// A marking used for changing gravity when objects are respawning.
/// </summary>
[AddComponentMenu("JALDANIX/Misc/Respawn Gravity")]
public class RespawnGravity : MonoBehaviour {
	/// <summary>
	/// Read by respawn code to pick the gravity to use.
	/// </summary>
	public RespawnGravityState setting = RespawnGravityState.AlwaysNormal;
}
