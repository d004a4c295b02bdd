using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's analytics: counts jumps, deaths and damage per run and logs them, only while the
/// player allows analytics (GlobalData.analytics). KovoRagdoll logs each play to the SDK itself.
/// </summary>
public static class PlaytomicAnalytics
{
	#region variables
	private static bool mStarted = false;
	private static int mRuns = 0;
	private static int mJumps = 0;
	private static Dictionary<DamageType, int> mDeaths = new Dictionary<DamageType, int>();
	private static Dictionary<DamageType, int> mDamage = new Dictionary<DamageType, int>();

	private static bool isOn {
		get { return mStarted && Profile.globals.analytics != 0; }
	}
	#endregion

	#region public methods
	/// <summary>
	/// Called by each new runner; only the first call of a session starts logging.
	/// </summary>
	public static void StartPlaytomic()
	{
		if(mStarted)
			return;

		mStarted = true;
		Log("Started, level " + Application.loadedLevelName);
	}

	/// <summary>
	/// A run starts at every respawn; the counts of the last run are cleared.
	/// </summary>
	public static void RunStartLog()
	{
		mRuns++;
		mJumps = 0;
		mDeaths.Clear();
		mDamage.Clear();
		Log("Run " + mRuns + " started, mode " + LevelManager.mode + ", difficulty " + Profile.current.difficulty);
	}

	public static void JumpLog()
	{
		mJumps++;
	}

	public static void DeathLog(DamageType pType)
	{
		Count(mDeaths, pType);
		Log("Death by " + pType);
	}

	public static void TakeDamageLog(DamageType pType)
	{
		Count(mDamage, pType);
	}

	public static void AllStatsThisRunLog()
	{
		Log("Run " + mRuns + ": jumps " + mJumps + ", damage " + Join(mDamage) + ", deaths " + Join(mDeaths));
	}
	#endregion

	#region private methods
	private static void Count(Dictionary<DamageType, int> pMap, DamageType pType)
	{
		int count;
		pMap.TryGetValue(pType, out count);
		pMap[pType] = count + 1;
	}

	private static string Join(Dictionary<DamageType, int> pMap)
	{
		List<string> parts = new List<string>();
		foreach(KeyValuePair<DamageType, int> pair in pMap)
			parts.Add(pair.Key + " " + pair.Value);
		return parts.Count > 0 ? string.Join(", ", parts.ToArray()) : "none";
	}

	private static void Log(string pMessage)
	{
		if(isOn)
			Debug.Log("Analytics: " + pMessage);
	}
	#endregion
}
