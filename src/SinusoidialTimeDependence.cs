/*
 * Advances a timer by the delta from UpdateRealTimeDelta and turns it into rate, a sine wave that
 * subclasses read after calling base.Update.
 */
using UnityEngine;

public class SinusoidialTimeDependence : IgnoreTimeScale
{
	const float REVOLUTION = 2.0f * Mathf.PI;

	[SerializeField]
	float phaseShift = 0.75f;

	[SerializeField]
	float wavelength = 1.0f;

	[SerializeField]
	float amplitude = 0.5f;

	[SerializeField]
	float displacement = 0.5f;

	protected float timeElapsed;
	protected float rate;

	protected virtual void Update()
	{
		timeElapsed += UpdateRealTimeDelta();

		// The timer wraps at most once per frame and fires OnPeriod. A delta longer than two
		// wavelengths leaves it above wavelength until later frames catch up.
		if (timeElapsed > wavelength)
		{
			timeElapsed -= wavelength;

			OnPeriod();
		}

		float timeShift = phaseShift * wavelength;
		// With the defaults and a timer of 0, theta is -1.5π and the sine is 1, so rate is
		// 0.5·1+0.5 = 1. The wave therefore starts at its peak and swings between 0 and 1.
		float theta = REVOLUTION * (timeElapsed - timeShift) / wavelength;
		rate = amplitude * Mathf.Sin(theta) + displacement;
	}

	protected virtual void OnPeriod()
	{
	}
}
