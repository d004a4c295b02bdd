// Stands in for the Mathfx maths helpers from the Unity community wiki: Hermite easing and a Vector3 Lerp.
using UnityEngine;

public static class Mathfx
{
	/// <summary>From start (value 0) to end (value 1), slow at both ends: the curve 3v² − 2v³.</summary>
	public static float Hermite(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, value * value * (3f - 2f * value));
	}

	/// <summary>From start (value 0) to end (value 1) in a straight line; value is clamped to 0..1.</summary>
	public static Vector3 Lerp(Vector3 start, Vector3 end, float value)
	{
		return Vector3.Lerp(start, end, value);
	}
}
