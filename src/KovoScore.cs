/*
 * Keeps the run's score, bust combo and multiplier, and pushes each change of the three to its HUD
 * element. Awake picks the stored score record by game mode and a factor by difficulty, and
 * respawn resets the run. Combo increases also drive the HighCombo and QuickBusts cheevos through
 * a ring buffer of real-time stamps.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Kovo/Score")]
public class KovoScore : KovoBehaviour
{
	private float mCurrentScore, mBustCombo, mMultiplier;
	
	public const float SCORE_MULTIPLIER_EASY = 1f;
	public const float SCORE_MULTIPLIER_HARD =  2f;
	public const float SCORE_MULTIPLIER_INSANE = 5f;

	HUDFeedback myHUDFeedback;

    #region Properties

    public float currentScore
    {
        get { return mCurrentScore; }
        protected set { mCurrentScore = value; HUDElement<float, HUDCurrentScore>.Change(mCurrentScore); }
    }
    public float bustCombo { get { return mBustCombo; } protected set { mBustCombo = value; HUDElement<float, HUDBustCombo>.Change(mBustCombo); } }
    public float multiplier { get { return mMultiplier; } protected set { mMultiplier = value; HUDElement<float, HUDMultiplier>.Change(mMultiplier); } }
    public float maxCombo { get; protected set; }
    public float maxMultiplier { get; protected set; }
	public float difficultyMultiplier { get; protected set; }

    #endregion
	#region Properties (Score)

    public float highScore { get { return score.highest; } }
	
    public LevelData.Score score { get; protected set; }

    #endregion
    #region Public Callbacks

    public override void KovoRespawned()
    {   
        base.KovoRespawned();
        
        ResetMultiplier();
        ResetCombo();
		ResetQuickBusts();
		
		// Counts a new run for the current mode on every respawn.
		levelData.IncrementRunCountByMode(LevelManager.mode);

        if (LevelManager.mode == GameMode.BustAFriend)
        {
            int targetFriend = BustAFriendManager.selectedFriends.Keys[0];
            score.SetHighest(targetFriend, true);
        }

        currentScore = 0f;
		
		PlaytomicAnalytics.RunStartLog();
    }

    #endregion
    #region Public Methods
    public override void KovoDied()
    { 
        base.KovoDied();
        if (LevelManager.mode == GameMode.Survival)
		{
			CheevoManager.CheevoSurvivalScore(Mathf.FloorToInt(currentScore), LevelManager.currentLevelType);
		}
    }

	public void AddScore(float inAmount)
	{
		AddScore(inAmount, true);
	}
	
	public void AddScore (float inAmount, bool inApplyMultipliers)
	{
		// The base amount is multiplied by (multiplier + combo) and by the difficulty factor. 100
		// with multiplier 2 and combo 3 on Hard adds 100·5·2 = 1000; after a reset both are 1, so
		// the factor is 2.
		float finalScore = currentScore + (inAmount * (inApplyMultipliers ? multiplier + bustCombo : 1) * difficultyMultiplier);
		SetScore(finalScore);
    }

    public void SetScore(float inAmount)
    {
        // The high-score effect plays when the new value passes the stored highest, unless the
        // current score already equals it.
        if (currentScore != score.highest && inAmount > score.highest)
            HUDScore<HUDHighScore>.PlayFX();

		// Also writes the score into the record's last value.
		score.last = currentScore = inAmount;
    }

    public void AddCombo(float inAmount)
    {
    	SetCombo(bustCombo + inAmount);
    }
    void SetCombo(float inAmount)
    {
        bustCombo = inAmount;
        maxCombo = Mathf.Max(bustCombo, maxCombo);
		
		// Don'y need to check the amount of time for these since they really all do just add incrementally
		CheevoManager.AddPoints(CheevoType.HighCombo, Mathf.FloorToInt(bustCombo));
		
		// Check time for Quick Busts
		bustComboTimes[nextBustComboIndex] = Time.realtimeSinceStartup;
		float min = bustComboTimes[0];
		float max = min;
		for (int i = 1; i < bustComboTimes.Length; i++)
		{
			min = Mathf.Min(min, bustComboTimes[i]);
			max = Mathf.Max(max, bustComboTimes[i]);
		}
		
		// All stamps within 10 s means the last N combo increases came quickly. With N = 5, stamps
		// 100, 102, 104, 106 and 109 span 9 and award 5 points. Unused slots hold -200, so nothing
		// is awarded until N real stamps exist.
		if (max - min <= 10)
			CheevoManager.AddPoints(CheevoType.QuickBusts, bustComboTimes.Length);
		
		nextBustComboIndex = (nextBustComboIndex + 1) % bustComboTimes.Length;
    }

    public void ResetCombo()
    {
        // The combo rests at 1, not 0, so it still adds to the multiplier in AddScore.
        bustCombo = 1;
    }

    public void AddMultiplier( float inAmount )
    {
        multiplier += inAmount;
        maxMultiplier = Mathf.Max(multiplier, maxMultiplier);
		
		CheevoManager.AddPoints(CheevoType.HighMultiplier, Mathf.FloorToInt(multiplier));
    }

    public void ResetMultiplier()
    {
        multiplier = 1;
    }

    #endregion
    #region Unity Methods
	LevelData levelData;

    void Awake()
    {
        ResetMultiplier();
        ResetCombo();
		ResetQuickBusts();
		
		ProfileData profile = Profile.current;
		
		switch (profile.difficulty)
		{
			case Difficulty.Easy: difficultyMultiplier = SCORE_MULTIPLIER_EASY; break;
			case Difficulty.Hard: difficultyMultiplier = SCORE_MULTIPLIER_HARD; break;
            // Any difficulty other than Easy or Hard uses the Insane factor of 5.
            default: difficultyMultiplier = SCORE_MULTIPLIER_INSANE; break;
		}
		
        levelData = profile.GetLevel(LevelManager.currentLevelType);

       	switch (LevelManager.mode)
        {
       		case GameMode.Survival:
           		score = levelData.score;
           		break;
           	case GameMode.Quest:
				score = levelData.questScore;
				break;
           	case GameMode.BustAFriend:
                // BustAFriend builds a fresh record for the first selected friend instead of a
                // stored one; respawn calls SetHighest on it for that same friend.
                score = new LevelData.Score(BustAFriendManager.selectedFriends.Keys[0]);
                break;
           	default:
                // Any other mode stops Awake with an exception.
                throw new System.Exception("Invalid game mode value.");
        }

        HUDElement<float, HUDHighScore>.Change(score.highest, true);
    }
	
	void ResetQuickBusts() {
		if (bustComboTimes == null)
			bustComboTimes = new float[CheevoManager.groupMap[CheevoType.QuickBusts].scoreGate];
		for (int i = 0; i < bustComboTimes.Length; i++) bustComboTimes[i] = -200;
	}
	
	float[] bustComboTimes;
	int nextBustComboIndex;
	
	#endregion
}
