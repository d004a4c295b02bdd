/*
 * On reset, puts this Rigidbody to sleep, along with those of any RigidBodyReset below it.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class RigidBodyReset : Resetter
{
	void OnReset()
	{
		ResetRecursively<RigidBodyReset>();
	}

	protected override void ResetObject()
	{
		rigidbody.Sleep();
	}
}
