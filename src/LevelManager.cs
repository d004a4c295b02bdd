/*
 * Keeps the current level name and game mode and routes level changes through GotoLevel. GotoLevel
 * may swap the target for the final cutscene when flagged and unlocked, falls back to the menu
 * when the unlock check fails, counts a play, resets gravity, saves the profile and globals, then
 * loads the scene asynchronously. Level types map to scene names and back by substring, and a
 * ratings table gives score thresholds per level.
 */
using UnityEngine;

/// <summary>
/// Utilty class for load and other miscellaneous operations.
/// </summary>
public static class LevelManager {
	public const string MINE = "SubChunks_Mine_SA";
	public const string ENGINEERING = "SubChunks_Engineering_SA";
	public const string SPACE = "SubChunks_Space_SA";
	public const string TRANSITION = "SubChunks_Transition_SA";
	public const string MENU = "MainMenu_SA";
	public const string FINAL = "Finale_cutscene";
    public static bool alienwareMode = false;

	public static GameMode mode = GameMode.Quest;
	public static LevelType currentLevelType {
		get { return NameToType(currentLevelName); }
	}

	private static string mCurrentLevelName;
	private static string currentLevelName {
		get {
            // Falls back to the loaded scene's name until a level has been set.
            if (string.IsNullOrEmpty(mCurrentLevelName))
                mCurrentLevelName = Application.loadedLevelName;
            return mCurrentLevelName;
		}
		set {
			mCurrentLevelName = value;
		}
	}

	public static bool shouldLoadFinalCutscene = false;
	private static readonly float[][] ratings = new float[][]{
			new float[]{	50000f,		250000f,		500000f		},
			new float[]{	150000f,	500000f,		1000000f	},
			new float[]{	250000f,	750000f,		2000000f	},
			new float[]{	350000f,	1000000f,		2500000f	}
	};
	public static readonly LevelType[] coreLevels = new LevelType[]{
		LevelType.Mine, LevelType.Engineering, LevelType.Orbit
	};

	public static LevelType NameToType(string pName) {
		// Matching is case-insensitive and the first hit wins: SubChunks_Mine_SA gives Mine, while
		// Finale_cutscene matches nothing and gives Unknown.
		pName = pName.ToLower();
		if(pName.Contains("mine")) {
			return LevelType.Mine;
		} else if(pName.Contains("engineering")) {
			return LevelType.Engineering;
		} else if(pName.Contains("space")) {
			return LevelType.Orbit;
		} else if(pName.Contains("transition")) {
			return LevelType.Transition;
		} else if(pName.Contains("menu")) {
			return LevelType.Menu;
		} else {
			return LevelType.Unknown;
		}
	}

	public static string TypeToName(LevelType pType) {
		switch(pType) {
			case LevelType.Mine:
				return MINE;
			case LevelType.Engineering:
				return ENGINEERING;
			case LevelType.Orbit:
				return SPACE;
			case LevelType.Transition:
				return TRANSITION;
			case LevelType.Menu:
				return MENU;
			default:
				// Any type without a scene, such as Unknown, throws.
				throw new System.Exception("Could not parse LevelType to a scene name.");
		}
	}

	private static void SaveAndLoadLevel(string pName) {
		Profile.SaveProfile();
		Profile.SaveGlobals();
		AsyncLevelLoader.LoadLevel(pName);
	}

	public static void GotoLevel(LevelType pType, bool pForced = false) {
		GotoLevel(TypeToName(pType), pForced);
	}

	public static void GotoLevel(string pName, bool pForced = false) {
		if(shouldLoadFinalCutscene) {
			if(IsFinalSceneUnlocked()) {
				Debug.Log("Force-loading final cutscene");
				pName = FINAL;
			} else {
				Debug.Log("Cannot load final cutscene: is not unlocked");
			}
			shouldLoadFinalCutscene = false;
		}

		// Set before the unlock check so currentLevelType reflects the requested target.
		currentLevelName = pName;
		Debug.Log(string.Format("Loading level '{0}', mode {1}, difficulty {2}, version {3}",
			pName, mode, Profile.current.difficulty, GlobalConstants.version));

		if(!UnlockManager.IsUnlocked(currentLevelType, mode, pForced)) {
			Debug.Log("Target level is NOT unlocked, defaulting to main menu");
			currentLevelName = MENU;
		}

		// Only types whose enum value is below 4 get a play count.
		if((int)currentLevelType < 4) {
			Profile.current.GetLevel(currentLevelType).IncrementPlayCountByMode(mode, 1);
		}

        // Gravity is reset to straight down at 9.81 before every load.
        Physics.gravity = Vector3.down * 9.81f;
		SaveAndLoadLevel(currentLevelName);
	}

	public static float GetRatingRequirement(LevelType pLevel, int pRating) {
		// The row is the level type's enum value and the column the rating index 0 to 2; row 0,
		// index 2 gives 500000, and indexes outside the table throw.
		return ratings[(int)pLevel][pRating];
	}

	public static void Restart() {
		GotoLevel(currentLevelName);
	}

	public static bool IsFinalSceneUnlocked() {
		foreach(LevelType lt in coreLevels) {
			// Each core level needs at least 30 completions; one short level keeps the finale
			// locked.
			if(QuestManager.CountCompletedByLevel(lt, 0) < 30)
				return false;
		}
		return true;
	}
}
