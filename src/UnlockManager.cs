/// <summary>
/// Purchase check deciding which level may be played in which mode.
/// A copy that is not owned plays only the first world, the Mine, in Survival and Quest; a friend's
/// challenge there (BustAFriend) only when forced, as the score screen's challenge list asks.
/// A bought copy plays every world in every mode; forced adds nothing for it.
/// The menu, the transition level and the scenes that are no world (the finale cut-scene, which
/// LevelManager gates itself) are always open.
/// Ownership comes only from SetIsPurchased, i.e. from the back end's answer; it starts not owned
/// and is never saved.
/// </summary>
public static class UnlockManager
{
	#region variables
	private const LevelType DEMO_LEVEL = LevelType.Mine;

	private static bool mIsPurchased = false;
	private static bool mIsDeluxe = false;

	public static bool isDeluxe { get { return mIsDeluxe; } }
	#endregion

	#region public methods
	public static void SetIsPurchased(bool pPurchased, bool pDeluxe)
	{
		mIsPurchased = pPurchased;
		mIsDeluxe = pDeluxe;
	}

	/// <summary>
	/// pForced lets a copy that is not owned play a challenge in the demo world; it never opens
	/// another world.
	/// </summary>
	public static bool IsUnlocked(LevelType pLevel, GameMode pMode, bool pForced = false)
	{
		switch(pLevel)
		{
			case LevelType.Mine:
			case LevelType.Engineering:
			case LevelType.Orbit:
				break;
			default:
				return true;
		}

		if(mIsPurchased)
			return true;

		if(pLevel != DEMO_LEVEL)
			return false;

		return pMode != GameMode.BustAFriend || pForced;
	}
	#endregion
}
