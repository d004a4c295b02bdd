/*
 * Each frame, drives local scale on the chosen axes with a value between maximum and minimum,
 * picked by the base class's sine rate.
 */
using UnityEngine;

public class PulseScale : SinusoidialTimeDependence
{
	enum ScaleType { Uniform, X_Axis, Y_Axis, Z_Axis }

	[SerializeField]
	ScaleType scaleType;

	[SerializeField]
	float maximum = 1.0f;

	[SerializeField]
	float minimum = 1.0f;

	protected override void Update()
	{
		base.Update();

		float scale = Mathf.Lerp(maximum, minimum, rate);

		// Only the selected axes take the pulsed value and the others keep their current scale.
		// For example, Y_Axis with a scale of 1.2 turns (2,2,2) into (2,1.2,2). With the default
		// maximum and minimum of 1, the scale stays at 1.
		float x = scaleType == ScaleType.Uniform || scaleType == ScaleType.X_Axis ? scale : transform.localScale.x;
		float y = scaleType == ScaleType.Uniform || scaleType == ScaleType.Y_Axis ? scale : transform.localScale.y;
		float z = scaleType == ScaleType.Uniform || scaleType == ScaleType.Z_Axis ? scale : transform.localScale.z;

		transform.localScale = new Vector3(x, y, z);
	}
}
