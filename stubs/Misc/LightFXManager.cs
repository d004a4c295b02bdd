// Stands in for the LightFX lighting device (keyboard and case lights) behind LightFXManager: a device, so
// state only. The lights show the pulsing health colour (Regular), a steady colour (Steady), or a flash
// (Flash) that lasts its release time and then falls back to what was shown before; a brightness pulse
// is remembered by its time.
using UnityEngine;

public static class LightFXManager
{
	public enum LightFXManagerState
	{
		Regular,
		Steady,
		Flash
	}

	/// <summary>The colour shown in the Regular state, set each frame by the music's beat.</summary>
	public static Color pulsingHealthColor = Color.white;

	internal static LightFXManagerState sState = LightFXManagerState.Regular;
	/// <summary>The state a flash falls back to.</summary>
	internal static LightFXManagerState sStateAfterFlash = LightFXManagerState.Regular;
	internal static Color sSteadyColor;
	internal static Color sFlashColor;
	/// <summary>Real time at which the flash ends.</summary>
	internal static float sFlashEnd;
	/// <summary>Real time of the last brightness pulse.</summary>
	internal static float sPulseTime;

	public static LightFXManagerState currentState
	{
		get
		{
			if (sState == LightFXManagerState.Flash && Time.realtimeSinceStartup >= sFlashEnd)
				sState = sStateAfterFlash;
			return sState;
		}
	}

	public static void Flash(Color color, float release)
	{
		if (currentState != LightFXManagerState.Flash)
			sStateAfterFlash = sState;
		sState = LightFXManagerState.Flash;
		sFlashColor = color;
		sFlashEnd = Time.realtimeSinceStartup + release;
	}

	public static void NewSteadyColor(Color color)
	{
		sSteadyColor = color;
		sState = LightFXManagerState.Steady;
	}

	/// <summary>Back to the pulsing health colour.</summary>
	public static void ResetDefault()
	{
		sState = LightFXManagerState.Regular;
	}

	public static void BrightnessPulse()
	{
		sPulseTime = Time.realtimeSinceStartup;
	}
}
