/*
 * Stores the local rotation in Awake and, on reset, restores it on this object and on every
 * RotationReset below it.
 */
using UnityEngine;

public class RotationReset : Resetter
{
	Quaternion rotation;

	void Awake()
	{
		rotation = transform.localRotation;
	}

	void OnReset()
	{
		ResetRecursively<RotationReset>();
	}

	protected override void ResetObject()
	{
		transform.localRotation = rotation;
	}
}
