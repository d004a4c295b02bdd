/*
 * Tracks achievement progress for the current profile and unlocks achievements when a running
 * total crosses a threshold. The static constructor registers one CheevoGroup per CheevoType and
 * then attaches every Cheevo to the group of its type. Counted types are wired to Profile.current
 * fields, and each CheevoSingle registers its own group. Gameplay code calls AddPoints directly,
 * or through the quest, survival-score, world-play and combo helpers, which first work out a count
 * from quest, profile or group totals. AddPoints compares the group score before and after the
 * addition and passes each newly crossed Cheevo to UnlockCheevo, which records its ID in the
 * profile and shows the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class CheevoManager {
	//daily
	public const float QUICKBUST_DEADLINE = 10;
	
	//quest
	public const int NQWORLD = 30;
	public const int NQALL = 30;
	public const int NQHALF = 15;
	
	/// <summary>
	/// Gates of the per-world score singles; CheevoQuestCompletion awards a world's gold only after
	/// that world's score achievement is already in the profile.
	/// </summary>
	public const int SCOREMINE = 500000;
	public const int SCOREENG = 1000000;
	public const int SCORESPACE = 2000000;
    
    #region variables
	
	/// <summary>
	/// Seconds since startup of the last real quest completion. It starts far negative so the first
	/// gap exceeds any gate and never counts as quick.
	/// </summary>
	private static float lastQuestCompletionTime = -10000;
	/// <summary>
	/// Real quests completed since the last ResetEnduranceCount, passed to EnduranceQuests as a
	/// running total rather than as an increment.
	/// </summary>
	private static int enduranceCount;
    
    /// <summary>
    /// Registration order, never with a repeated ID; cheevoIDs holds the same IDs in the same order
    /// and is what AddCheevo checks for duplicates.
    /// </summary>
    public static List<Cheevo> cheevos {get;private set;}
	public static List<int> cheevoIDs {get;private set;}
	/// <summary>
	/// One group per CheevoType: Dictionary.Add throws on a second group for a type already
	/// present, so two singles sharing a type would fail the static constructor.
	/// </summary>
	public static Dictionary<CheevoType,CheevoGroup> groupMap {get;private set;}
    #endregion
    
    #region cheevo functions
	
	/// <summary>
	/// Adds points to the group for inType and unlocks every cheevo whose required value was
	/// crossed by this addition, not ones already passed earlier.
	/// </summary>
	public static void AddPoints(CheevoType inType, int inPoints){
        if (KovoFinder.safeInstance != null){
            // Points are dropped when there is no quest handler or the tutorial quest is active;
            // with no KovoFinder instance at all, points always count.
            if (!KovoFinder.instance.questHandler || KovoFinder.instance.questHandler.activeQuests.Contains(QuestManager.GetTutorialQuest())){
                return;
            }
        }

        // The indexer throws KeyNotFoundException if no group was registered for inType.
        CheevoGroup group = groupMap[inType];
        int startingScore = group.score;
        group.AddPoints(inPoints);
        int endingScore = group.score;
        for (int i = 0; i < group.cheevos.Count; i++){
            int required = group.cheevos[i].required;
            // Only a crossing counts: if Busts goes from 990 to 1010, the 1000 cheevo unlocks and
            // the 1 cheevo does not, since 990 was already past it.
            if (startingScore < required && endingScore >= required){
                UnlockCheevo(group.cheevos[i]);
            }
        }
        // A change to any of these three totals can change their minimum, so MileHigh is checked
        // again.
        switch (inType) {
	        case CheevoType.ForceJumps:
	        case CheevoType.GravFlips:
	        case CheevoType.Stalactites: CheevoMileHigh(); break;
        }
	}
	
	/// <summary>
	/// Unlocking is idempotent per profile: an ID already stored is skipped, so the popup shows
	/// once per profile.
	/// </summary>
	private static void UnlockCheevo(Cheevo inCheevo){
		if (Profile.current.cheevos.Contains(inCheevo.ID)) return;
		Debug.Log(inCheevo.title + " (" + inCheevo.type + ")");
		CheevoPop.instance.Pop(inCheevo);
		Profile.current.cheevos.Add(inCheevo.ID);
		// Unlocking AllQuests also flags the final cutscene for LevelManager.
		if (inCheevo.type == CheevoType.AllQuests){
			LevelManager.shouldLoadFinalCutscene = true;
		}
	}
    #endregion

    #region initialization and cheevo management
	/// <summary>
	/// Groups for the counted types must exist before their cheevos are added, because AddCheevo
	/// looks up the group by type. The setter and getter lambdas read Profile.current at call time,
	/// so they follow whichever profile is current.
	/// </summary>
	static CheevoManager(){
		groupMap = new Dictionary<CheevoType,CheevoGroup>(18);
		cheevos = new List<Cheevo>(32);
		cheevoIDs = new List<int>(32);
		
		AddCheevoGroup(new CheevoGroup(CheevoType.Distance, 0, i => Profile.current.meters = i, () => Profile.current.meters));
		AddCheevoGroup(new CheevoGroup(CheevoType.Busts, 0, i => Profile.current.busts = i, () => Profile.current.busts));
		AddCheevoGroup(new CheevoGroup(CheevoType.Stalactites, 0, i => Profile.current.stalactites = i, () => Profile.current.stalactites));
		AddCheevoGroup(new CheevoGroup(CheevoType.SuperScorbs, 0, i => Profile.current.superscorbs = i, () => Profile.current.superscorbs));
		AddCheevoGroup(new CheevoGroup(CheevoType.ForceJumps, 0, i => Profile.current.forcejumps = i, () => Profile.current.forcejumps));
		AddCheevoGroup(new CheevoGroup(CheevoType.GravFlips, 0, i => Profile.current.gravflips = i, () => Profile.current.gravflips));
		AddCheevoGroup(new CheevoGroup(CheevoType.Alphas, 0, i => Profile.current.alphas = i, () => Profile.current.alphas));
		AddCheevoGroup(new CheevoGroup(CheevoType.Nukes, 0, i => Profile.current.nukes = i, () => Profile.current.nukes));
		AddCheevoGroup(new CheevoGroup(CheevoType.Dynamites, 0, i => Profile.current.dynamites = i, () => Profile.current.dynamites));
		AddCheevoGroup(new CheevoGroup(CheevoType.Accelerators, 0, i => Profile.current.accelerators = i, () => Profile.current.accelerators));
		AddCheevoGroup(new CheevoGroup(CheevoType.IntroSkips, 0, i => Profile.current.introskips = i, () => Profile.current.introskips));
		AddCheevoGroup(new CheevoGroup(CheevoType.JumpSaves, 0, i => Profile.current.jumpsaves = i, () => Profile.current.jumpsaves));
		AddCheevoGroup(new CheevoGroup(CheevoType.Ultras, 0, i => Profile.current.ultras = i, () => Profile.current.ultras));
		AddCheevoGroup(new CheevoGroup(CheevoType.RedBusts, 0, i => Profile.current.redbusts = i, () => Profile.current.redbusts));
		AddCheevoGroup(new CheevoGroup(CheevoType.Jumps, 0, i => Profile.current.jumps = i, () => Profile.current.jumps));
		
		AddCheevo(new Cheevo(1, CheevoType.Distance, 42100, "CHEEVO_RUNSMALL"));
		AddCheevo(new Cheevo(2, CheevoType.Distance, 421000, "CHEEVO_RUNMEDIUM"));
		AddCheevo(new Cheevo(3, CheevoType.Distance, 4210000, "CHEEVO_RUNLARGE"));
		AddCheevo(new Cheevo(4, CheevoType.Busts, 1, "CHEEVO_BUSTFIRST"));
		AddCheevo(new Cheevo(5, CheevoType.Busts, 1000, "CHEEVO_BUSTSMALL"));
		AddCheevo(new Cheevo(6, CheevoType.Busts, 10000, "CHEEVO_BUSTMEDIUM"));
		AddCheevo(new Cheevo(7, CheevoType.Busts, 100000, "CHEEVO_BUSTLARGE"));
		AddCheevo(new Cheevo(8, CheevoType.Stalactites, 30, "CHEEVO_STALACTITES"));
		AddCheevo(new Cheevo(9, CheevoType.SuperScorbs, 100, "CHEEVO_SUPERSCORBS"));
		AddCheevo(new Cheevo(19, CheevoType.ForceJumps, 400, "CHEEVO_FORCEJUMPS"));
		AddCheevo(new Cheevo(20, CheevoType.GravFlips, 314, "CHEEVO_GRAVFLIPS"));
		AddCheevo(new Cheevo(21, CheevoType.Alphas, 180, "CHEEVO_ALPHAS"));
		AddCheevo(new Cheevo(56, CheevoType.Ultras, 300, "CHEEVO_ULTRAS"));
		AddCheevo(new Cheevo(57, CheevoType.RedBusts, 88, "CHEEVO_REDBUSTS"));
		AddCheevo(new Cheevo(41, CheevoType.Nukes, 80, "CHEEVO_NUKES"));
		AddCheevo(new Cheevo(42, CheevoType.Dynamites, 150, "CHEEVO_DYNAMITES"));
		AddCheevo(new Cheevo(44, CheevoType.Accelerators, 50, "CHEEVO_ACCELERATORS"));
		AddCheevo(new Cheevo(47, CheevoType.IntroSkips, 50, "CHEEVO_INTROSKIPS"));
		AddCheevo(new Cheevo(51, CheevoType.JumpSaves, 64, "CHEEVO_JUMPSAVES"));
		AddCheevo(new Cheevo(65, CheevoType.Jumps, 500, "CHEEVO_JUMPS"));
		
		// Constructing a CheevoSingle registers its group before AddCheevo runs, so the lookup
		// succeeds. Each passes 1 as required and the last number as the group gate.
		AddCheevo(new CheevoSingle(18, CheevoType.MaxSpeed, 1, 1, "CHEEVO_MAX_SPEED"));
		AddCheevo(new CheevoSingle(10, CheevoType.HalfQuests, 1, NQHALF, "CHEEVO_QUESTSHALF"));
		AddCheevo(new CheevoSingle(11, CheevoType.AllQuests, 1, NQALL, "CHEEVO_QUESTSALL"));
		AddCheevo(new CheevoSingle(12, CheevoType.GoldMine, 1, NQWORLD + 1, "CHEEVO_GOLDMINE"));
		AddCheevo(new CheevoSingle(13, CheevoType.GoldEng, 1, NQWORLD + 1, "CHEEVO_GOLDENG"));
		AddCheevo(new CheevoSingle(14, CheevoType.GoldSpace, 1, NQWORLD + 1, "CHEEVO_GOLDSPACE"));
		AddCheevo(new CheevoSingle(15, CheevoType.AllMine, 1, NQWORLD, "CHEEVO_CLEARMINE"));
		AddCheevo(new CheevoSingle(16, CheevoType.AllEng, 1, NQWORLD, "CHEEVO_CLEARENG"));
		AddCheevo(new CheevoSingle(17, CheevoType.AllSpace, 1, NQWORLD, "CHEEVO_CLEARSPACE"));
		AddCheevo(new CheevoSingle(53, CheevoType.ScoreMine, 1, SCOREMINE, "CHEEVO_SCOREMINE"));
		AddCheevo(new CheevoSingle(54, CheevoType.ScoreEng, 1, SCOREENG, "CHEEVO_SCOREENG"));
		AddCheevo(new CheevoSingle(55, CheevoType.ScoreSpace, 1, SCORESPACE, "CHEEVO_SCORESPACE"));
		AddCheevo(new CheevoSingle(22, CheevoType.HighCombo, 1, 75, "CHEEVO_HIGHCOMBO"));
		AddCheevo(new CheevoSingle(23, CheevoType.HighMultiplier, 1, 20, "CHEEVO_HIGHMULTI"));
		AddCheevo(new CheevoSingle(25, CheevoType.AlphaStack, 1, 1, "CHEEVO_ALPHASTACK"));
		AddCheevo(new CheevoSingle(27, CheevoType.ScoreCat, 1, 1186624, "CHEEVO_SCORECAT"));
		AddCheevo(new CheevoSingle(29, CheevoType.ScoreElliot, 1, 939842, "CHEEVO_SCOREELLIOT"));
		AddCheevo(new CheevoSingle(30, CheevoType.ScoreJeromy, 1, 5476647, "CHEEVO_SCOREJEROMY"));
		AddCheevo(new CheevoSingle(31, CheevoType.ScoreJoel, 1, 1002958, "CHEEVO_SCOREJOEL"));
		AddCheevo(new CheevoSingle(32, CheevoType.ScoreLeif, 1, 8946343, "CHEEVO_SCORELEIF"));
		AddCheevo(new CheevoSingle(33, CheevoType.ScoreMike, 1, 16232987, "CHEEVO_SCOREMIKE"));
		AddCheevo(new CheevoSingle(36, CheevoType.ScoreRob, 1, 2937428, "CHEEVO_SCOREROB"));
		AddCheevo(new CheevoSingle(37, CheevoType.ScoreScott, 1, 193569, "CHEEVO_SCORESCOTT"));
		AddCheevo(new CheevoSingle(38, CheevoType.ScoreSwashi, 1, 24988610, "CHEEVO_SCORESWASHI"));
		AddCheevo(new CheevoSingle(39, CheevoType.ScoreTory, 1, 468782, "CHEEVO_SCORETORY"));
		AddCheevo(new CheevoSingle(40, CheevoType.ScoreWill, 1, 62470, "CHEEVO_SCOREWILL"));
		AddCheevo(new CheevoSingle(43, CheevoType.SubmitChallenge, 1, 1, "CHEEVO_SUBMITCHALLENGE"));
		AddCheevo(new CheevoSingle(66, CheevoType.BeatChallenge, 1, 1, "CHEEVO_BEATCHALLENGE"));
		AddCheevo(new CheevoSingle(45, CheevoType.AirApples, 1, 2, "CHEEVO_AIRAPPLES"));
		AddCheevo(new CheevoSingle(46, CheevoType.AirTime, 1, 10, "CHEEVO_AIRTIME"));
		AddCheevo(new CheevoSingle(48, CheevoType.MileHigh, 1, 10, "CHEEVO_MILEHIGH"));
		AddCheevo(new CheevoSingle(49, CheevoType.QuickQuests, 1, 10, "CHEEVO_QUICKQUESTS"));
		AddCheevo(new CheevoSingle(50, CheevoType.EnduranceQuests, 1, 10, "CHEEVO_ENDURANCEQUESTS"));
		AddCheevo(new CheevoSingle(52, CheevoType.QuickBusts, 1, 20, "CHEEVO_QUICKBUSTS"));
		AddCheevo(new CheevoSingle(58, CheevoType.AllMaps, 1, 1, "CHEEVO_ALLMAPS"));
		AddCheevo(new CheevoSingle(59, CheevoType.Purchase, 1, 1, "CHEEVO_PURCHASE"));
		AddCheevo(new CheevoSingle(60, CheevoType.QuestsEasy, 1, 50, "CHEEVO_QUESTSEASY"));
		AddCheevo(new CheevoSingle(61, CheevoType.QuestsHard, 1, 50, "CHEEVO_QUESTSHARD"));
		AddCheevo(new CheevoSingle(62, CheevoType.QuestsInsane, 1, 50, "CHEEVO_QUESTSINSANE"));
		AddCheevo(new CheevoSingle(64, CheevoType.Cheats, 1, 1, "CHEEVO_CHEATS"));
		
		// Runs after every cheevo is registered so all titles get localized; it is public so it
		// can be run again later.
		Localize();
	}
	
    private static void AddCheevo(Cheevo inCheevo){
		// A repeated ID is logged and skipped entirely, so the first registration wins.
		if (cheevoIDs.Contains(inCheevo.ID)){
			Debug.LogWarning("Duplicate cheevo ID: " + inCheevo.ID);
			return;
		}
		cheevoIDs.Add(inCheevo.ID);
		cheevos.Add(inCheevo);

		CheevoGroup group;
		if (groupMap.TryGetValue(inCheevo.type, out group)){
			group.AddCheevo(inCheevo);
		}
		else {
			// The cheevo stays in both lists but belongs to no group, so AddPoints can never
			// unlock it.
			Debug.LogError("Missing cheevo group for type: " + inCheevo.type);
		}
	}
	
	public static void AddCheevoGroup(CheevoGroup inGroup){
		groupMap.Add(inGroup.type, inGroup);
	}
	
	public static void Localize(){
		for (int i = 0; i < cheevos.Count; i++){
			cheevos[i].Localize();
		}
	}
    #endregion

    #region quest completion
    /// <summary>
    /// Maps the level to its clear, gold and score types, then feeds quest totals counted over all
    /// core levels into the related cheevos. Any level other than the three core worlds throws.
    /// </summary>
    public static void CheevoQuestCompletion(LevelType inLevelType, bool inActuallyQuest = true){
		CheevoType world;
		CheevoType gold;
		CheevoType score;
		switch (inLevelType) {
			case LevelType.Mine: world = CheevoType.AllMine; gold = CheevoType.GoldMine; score = CheevoType.ScoreMine; break;
			case LevelType.Engineering: world = CheevoType.AllEng; gold = CheevoType.GoldEng; score = CheevoType.ScoreEng; break;
			case LevelType.Orbit: world = CheevoType.AllSpace; gold = CheevoType.GoldSpace; score = CheevoType.ScoreSpace; break;
			default: throw new ArgumentException("Invalid LevelType!");
		}
		
		int thisWorld = 0;
		int easyCount = 0;
		int easyTotal = 0;
		int hardCount = 0;
		int insaneCount = 0;
		int minByDifficulty = int.MaxValue;
		// easyCount is reset for each level, while easyTotal, hardCount and insaneCount sum over
		// levels. For easy counts of 30, 12 and 20, easyTotal is 62 and minByDifficulty is 12.
		foreach (LevelType lt in LevelManager.coreLevels){
			easyCount = QuestManager.CountCompletedByLevel(lt, Difficulty.Easy);
			easyTotal += easyCount;
			hardCount += QuestManager.CountCompletedByLevel(lt, Difficulty.Hard);
			insaneCount += QuestManager.CountCompletedByLevel(lt, Difficulty.Insane);
			// Only the level being completed feeds its clear cheevo; if that level is not in
			// coreLevels, thisWorld stays 0.
			if (lt == inLevelType) {
				thisWorld = easyCount;
				AddPoints(world, thisWorld);
			}
			minByDifficulty = Mathf.Min(minByDifficulty, easyCount);
		}
		
		// Both are driven by the smallest per-level easy count, so every core level has to
		// progress for these to advance.
		AddPoints(CheevoType.HalfQuests, minByDifficulty);
		AddPoints(CheevoType.AllQuests, minByDifficulty);
		AddPoints(CheevoType.QuestsEasy, easyTotal);
		AddPoints(CheevoType.QuestsHard, hardCount);
		AddPoints(CheevoType.QuestsInsane, insaneCount);
		
		// The first cheevo in the world's score group is its score achievement, and that group has
		// exactly one cheevo.
		int scoreReqID = groupMap[score].cheevos[0].ID;
		bool hasScorePoints = Profile.current.cheevos.Contains(scoreReqID);
		// Gold needs both the world's score achievement already in the profile and at least
		// NQWORLD easy quests in that world.
		if (hasScorePoints && thisWorld >= NQWORLD){
			AddPoints(gold, NQWORLD + 1);
		}
		
		// Survival scoring passes false, so it never affects quick or endurance timing.
		if (inActuallyQuest) {
			float now = Time.realtimeSinceStartup;
			int threshold = groupMap[CheevoType.QuickQuests].scoreGate;
			// The gap is rounded up to whole seconds: a 9.2 s gap gives 10, which meets a gate of
			// 10, so QuickQuests gets points equal to its gate.
			int thisQuestTime = Mathf.CeilToInt(now - lastQuestCompletionTime);
			if (thisQuestTime <= threshold){
				AddPoints(CheevoType.QuickQuests, threshold);
			}
			// Updated whether or not this completion was quick, so each gap is measured from the
			// previous real quest.
			lastQuestCompletionTime = now;
			
			enduranceCount++;
			AddPoints(CheevoType.EnduranceQuests, enduranceCount);
		}
    }
	
	public static void ResetEnduranceCount(){
		enduranceCount = 0;
	}
	#endregion
	
	#region survival massages
	/// <summary>
	/// The shared score cheevos get the score for every level, including Transition; only the
	/// per-world score and the quest re-check are skipped there.
	/// </summary>
	public static void CheevoSurvivalScore(int inScore, LevelType inLevel){
		CheevoType[] sharedTypes = {CheevoType.ScoreCat,
			CheevoType.ScoreElliot, CheevoType.ScoreJeromy, CheevoType.ScoreJoel,
			CheevoType.ScoreLeif, CheevoType.ScoreMike, CheevoType.ScoreRob,
			CheevoType.ScoreScott, CheevoType.ScoreSwashi, CheevoType.ScoreTory,
			CheevoType.ScoreWill};
		foreach(CheevoType t in sharedTypes) AddPoints(t, inScore);
		if (inLevel == LevelType.Transition){
			Debug.Log("Cheevo check bailing out for transition mode");
			return;
		}
		CheevoType type;
		switch(inLevel) {
			case LevelType.Mine: type = CheevoType.ScoreMine; break;
			case LevelType.Engineering: type = CheevoType.ScoreEng; break;
			case LevelType.Orbit: type = CheevoType.ScoreSpace; break;
			default: throw new NotImplementedException("Unrecognized level type");
		}
		// Other non-core levels throw before this point.
		AddPoints(type, inScore);
		// Runs the quest checks again without the timing and endurance parts, because a world
		// score cheevo unlocked just now may complete that world's gold requirement.
		CheevoQuestCompletion(inLevel, false);
	}
	
	public static void CheevoPlayWorld(LevelType inType){
		///Note: treats core levels as distinct from prelude
		LevelType[] coreTypes = {LevelType.Mine, LevelType.Engineering, LevelType.Orbit};
		// Uses the least-played core world, so any world with zero plays keeps the value passed to
		// AllMaps at zero.
		int lowest = Profile.current.GetLevel(coreTypes[0]).totalPlayCount;
		for(int i = 1; i < coreTypes.Length; i++){
			lowest = Mathf.Min(lowest, Profile.current.GetLevel(coreTypes[i]).totalPlayCount);
		}
		AddPoints(CheevoType.AllMaps, lowest);
	}
	
	/// <summary>
	/// Feeds MileHigh the smallest of the three group totals: with stalactites 12, force jumps 40
	/// and grav flips 7, it passes 7. AddPoints(MileHigh) does not call back here.
	/// </summary>
	private static void CheevoMileHigh(){
		CheevoType[] comboTypes = {CheevoType.Stalactites, CheevoType.ForceJumps, CheevoType.GravFlips};
		int lowest = groupMap[comboTypes[0]].score;
		for(int i=1;i<comboTypes.Length;i++){
			lowest = Mathf.Min(groupMap[comboTypes[i]].score, lowest);
		}
		AddPoints(CheevoType.MileHigh, lowest);
	}
	#endregion
}
