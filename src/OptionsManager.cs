using UnityEngine;

/// <summary>
/// Applies the saved settings to the engine. Sound effects play through the listener, so the sound
/// volume is the listener volume; the music stems ignore the listener volume and follow the music
/// manager's volume instead. Reads nothing from Profile, since GlobalData and QualityData call in
/// here while they are being loaded.
/// </summary>
public static class OptionsManager
{
	#region sound
	public static void ApplySoundVolume(float pVolume)
	{
		AudioListener.volume = pVolume;
	}

	public static void ApplyMusicVolume(float pVolume)
	{
		// No music manager before the first one starts; Stem.Awake reads the saved volume itself.
		if(MusicManager.instance != null)
			MusicManager.instance.SetVolume(pVolume);
	}

	/// <summary>
	/// Muting silences both; unmuting restores the given volumes.
	/// </summary>
	public static void ApplyMute(bool pMuted, float pSoundVolume, float pMusicVolume)
	{
		ApplySoundVolume(pMuted ? 0f : pSoundVolume);
		ApplyMusicVolume(pMuted ? 0f : pMusicVolume);
	}
	#endregion

	#region screen
	public static void ApplyResolution(ResolutionEXT pResolution, bool pFullscreen)
	{
		Screen.SetResolution(pResolution.width, pResolution.height, pFullscreen);
	}

	public static void ApplyWindowed(bool pWindowed)
	{
		Screen.fullScreen = !pWindowed;
	}
	#endregion

	#region quality
	public static void ApplyVsync(int pVsync)
	{
		QualitySettings.vSyncCount = pVsync;
	}

	public static void ApplyQualityLevel(int pLevel)
	{
		QualitySettings.SetQualityLevel(pLevel);
	}
	#endregion
}
