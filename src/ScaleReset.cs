/*
 * Stores the local scale in Awake and, on reset, restores it on this object and on every
 * ScaleReset below it.
 */
using UnityEngine;

public class ScaleReset : Resetter
{
	Vector3 scale;

	void Awake()
	{
		scale = transform.localScale;
	}

	void OnReset()
	{
		ResetRecursively<ScaleReset>();
	}

	protected override void ResetObject()
	{
		transform.localScale = scale;
	}
}
