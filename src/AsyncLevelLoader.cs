using UnityEngine;

/// <summary>
/// Loads a scene for LevelManager. The load completes at the end of the current frame; no loading
/// screen is shown in between.
/// </summary>
public static class AsyncLevelLoader
{
	public static void LoadLevel(string pName)
	{
		Application.LoadLevel(pName);
	}
}
