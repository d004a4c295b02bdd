using System;
using UnityEngine;

/// <summary>
/// Allows objects to spin at a rate that can be manipulated around
/// a Vector3 axis.  Typically primitives.
/// </summary>
[AddComponentMenu("JALDANIX/Interactives/Sleepers/Spinner")]
public class Spinner : Sleeper
{
	/// <summary>
	/// The "direction" in which this will spin
	/// </summary>
	public enum SpinAxis
	{
		X,
		Y,
		Z,
		Rand
	}
	
	[SerializeField] Space spinSpace;
	Vector3 spinVector;
	[SerializeField] SpinAxis spinAxis = SpinAxis.Y;
	
	[SerializeField] float spinRateMin = 1f;
	[SerializeField] float spinRateMax = 2f;
	float spinRate = 1f;
	
	/// <summary>
	/// Re-runs Awake so each enable rolls a new rate, and a new axis when the axis is Rand.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		Awake();
	}
	
	void Awake()
	{
		spinVector = SpinAxisToVector(spinAxis);
		// Rolled between min and max. If both are equal, the rate is fixed.
		spinRate = UnityEngine.Random.Range(spinRateMin, spinRateMax);
	}
	
	void Update()
	{
		if(spinSpace == Space.Self)
		{
			transform.RotateAroundLocal(spinVector, spinRate * Time.deltaTime);
		}
		else
		{
			transform.RotateAround(spinVector, spinRate * Time.deltaTime);
		}
	}
	
	Vector3 SpinAxisToVector(SpinAxis inAxis)
	{
		switch(inAxis)
		{
			case SpinAxis.X:    return Vector3.right;
			case SpinAxis.Y:    return Vector3.up;
			case SpinAxis.Z:    return Vector3.forward;
			// A fresh random direction on each roll.
			case SpinAxis.Rand: return UnityEngine.Random.onUnitSphere;
			default:
				throw new NotImplementedException("Missing axis reference!");
		}
	}
}
