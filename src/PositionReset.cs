/*
 * Records the local position in Awake and, on reset, restores it on this object and on every
 * PositionReset below it.
 */
using UnityEngine;

public class PositionReset : Resetter
{
	Vector3 position;

	void Awake()
	{
		position = transform.localPosition;
	}

	void OnReset()
	{
		ResetRecursively<PositionReset>();
	}

	protected override void ResetObject()
	{
		transform.localPosition = position;
	}
}
