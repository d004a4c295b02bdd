/*
 * Builds the whole quest catalogue once, when the static class is first used, and then answers
 * lookups and progress counts over it. BuildQuests creates each family through BuildFamily.
 * BuildFamily works out three integer difficulty targets per tier from two linear sequences, fills
 * the shared questParameters array and constructs each quest by reflection. Each quest goes into
 * sortedQuests under a key that puts tiers ahead of families. PopulateContainers then copies the
 * quests in key order into the ID map, the ID list and the per-level lists.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// Singleton asset that handles everything to do with the Quests in the game.
/// </summary>
public static class QuestManager
{
    #region Members
    /// <summary>
    /// Maps an integer step to a float; BuildFamily takes one for the tier step and one for the
    /// difficulty index.
    /// </summary>
    private interface ISuccessionFunctor
    {
        float solve(int x);
    }

    /// <summary>
    /// Computes incrementingValue * x + startingValue; for example, (5, 5) at x = 2 gives 15.
    /// </summary>
    public class LinearEquation
    {
        readonly float incrementingValue;
        readonly float startingValue;

        public LinearEquation(float pIncrementingValue, float pStartingValue)
        {
            this.incrementingValue = pIncrementingValue;
            this.startingValue = pStartingValue;
        }

        public float solve(float x)
        {
            return incrementingValue * x + startingValue;
        }
    }

    public class LinearSuccession : LinearEquation, ISuccessionFunctor
    {
        public LinearSuccession(float pIncrementingValue, float pStartingValue = 1)
            : base(pIncrementingValue, pStartingValue)
        {

        }
        /// <summary>
        /// base.solve converts the int to float and runs the inherited formula; a plain solve(x)
        /// here would pick this int overload again and recurse without end.
        /// </summary>
        public float solve(int x)
        {
            return base.solve(x);
        }
    }

    /// <summary>
    /// questParameters is one argument array reused for every quest built, so BuildFamily rewrites
    /// all eight slots before each Invoke.
    /// </summary>
    static readonly Type[] questParameterTypes;
    static readonly object[] questParameters;
    /// <summary>
    /// Added to every family key, so family keys start at 99 and the tutorial's -10 sorts ahead of
    /// them.
    /// </summary>
    const int BUFFER = 99;
    /// <summary>
    /// Both the stride between tiers in the sort key and the cap on families; while familyCount
    /// stays below 999, familyCount + 999 * i is unique for each family and tier.
    /// </summary>
    const int MAX_QUEST_FAMILY = 999;
    /// <summary>
    /// Number of families built so far; it is the family's column in the sort key.
    /// </summary>
    static int familyCount;
    /// <summary>
    /// Slots 3 to 5 of questParameters hold the three difficulty targets and slots 6 to 7 the
    /// optional pair; DIFFICULTY_INDEX also tells a 3-item pParameters apart from a 5-item one.
    /// </summary>
    const int DIFFICULTY_INDEX = 3;
    const int DIFFICULTY_COUNT = 3;
    const int OPTIONAL_INDEX = 6;
    const int OPTIONAL_COUNT = 2;
    /// <summary>
    /// Starting capacities only; the containers grow past them.
    /// </summary>
    const int QUEST_RESERVE_COUNT = 100;
    const int LEVEL_MAP_RESERVE_COUNT = 10;
    #endregion


    #region Containers
    /// <summary>
    /// Keyed by sort key; its key order fixes the order of questIDs and of each level list, and Add
    /// throws on a duplicate key.
    /// </summary>
    static SortedList<int, Quest> sortedQuests = new SortedList<int, Quest>(QUEST_RESERVE_COUNT);
    static List<uint> mQuestIDs = new List<uint>(QUEST_RESERVE_COUNT);
    static Dictionary<uint, Quest> mQuestMap = new Dictionary<uint, Quest>(QUEST_RESERVE_COUNT);
    /// <summary>
    /// Capacity comes from the numeric value of PlayableLevelCount.
    /// </summary>
    static Dictionary<LevelType, List<Quest>> mLevelMap = new Dictionary<LevelType, List<Quest>>(Convert.ToInt16(LevelType.PlayableLevelCount));
    #endregion

    #region Constructor
    static QuestManager()
    {
        familyCount = 0;
        // Must match, type for type, a public constructor of each quest type built; otherwise
        // GetConstructor returns null and the Invoke in BuildFamily throws.
        questParameterTypes = new Type[] { typeof(LevelType), typeof(Quest.Type), typeof(Quest.Object), typeof(int), typeof(int), typeof(int), typeof(float), typeof(int) };
        questParameters = new object[questParameterTypes.Length];

        //generate some empty storage for our level map
        foreach (LevelType l in System.Enum.GetValues(typeof(LevelType)))
        {
            // Every defined LevelType gets a list, so a level lookup succeeds even for a level
            // with no quests.
            mLevelMap.Add(l, new List<Quest>(LEVEL_MAP_RESERVE_COUNT));
        }

        // PopulateContainers must come after BuildQuests, since it only copies what sortedQuests
        // holds at that point.
        BuildQuests();
        PopulateContainers();
    }
    #endregion

    #region BuildQuests
    /// <summary>
    /// In each block, inc gives a tier's base value and start scales it per difficulty; then come
    /// the tier count, the level, the type and the object.
    /// </summary>
    static void BuildQuests()
    {
        // Built directly rather than through BuildFamily, so familyCount is unchanged; its key -10
        // sorts it first, and its Unknown level keeps it out of every level list.
        AddQuest(new Quest(LevelType.Unknown, Quest.Type.Tutorial, Quest.Object.None, 6, 6, 6, 0f, TreeRoot.GENERAL_SET), -10);
        
        // Tier 0 has base 5, which gives targets 5, 7 and 10 (7.5 truncated); tier 8 has base 45,
        // which gives 45, 67 and 90.
        var inc = new LinearSuccession(5, 5);
        var start = new LinearSuccession(0.5f, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Mine,
                    Quest.Type.Bust,
                    Quest.Object.BlueRock);
        
        inc = new LinearSuccession(4, 7);
        start = new LinearSuccession(0.5f, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Mine,
                    Quest.Type.Dodge,
                    Quest.Object.RedRock);

        // Tier 0 has base 15, and the scales 1, 1.25 and 1.5 give 15, 18 and 22.
        inc = new LinearSuccession(5, 15);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Mine,
                    Quest.Type.Collect,
                    Quest.Object.Scorb);

        // A zero slope in start makes the three targets equal: 2, 2, 2 at tier 0 up to 10, 10, 10
        // at tier 8.
        inc = new LinearSuccession(1, 2);
        start = new LinearSuccession(0, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Mine,
                    Quest.Type.Jump,
                    Quest.Object.Pit);

        inc = new LinearSuccession(5, 15);
        start = new LinearSuccession(0.5f, 1);
        // The trailing 1f and 999999 fill slots 6 and 7 of questParameters.
        BuildFamily<TimedQuest>(inc, start, 9,
                    LevelType.Mine,
                    Quest.Type.Timed,
                    Quest.Object.Second, 1f, 999999);

        inc = new LinearSuccession(1, 2);
        start = new LinearSuccession(0, 1);
        BuildFamily<Quest>(inc, start, 6,
                    LevelType.Mine,
                    Quest.Type.Collect,
                    Quest.Object.AlphaSpeed);

        inc = new LinearSuccession(3, 3);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Mine,
                    Quest.Type.Bust,
                    Quest.Object.BlueStalactite);

        inc = new LinearSuccession(2, 4);
        start = new LinearSuccession(0, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Mine,
                    Quest.Type.Jump,
                    Quest.Object.RedRock);

        inc = new LinearSuccession(1, 2);
        start = new LinearSuccession(0, 1);
        BuildFamily<Quest>(inc, start, 4,
                    LevelType.Mine,
                    Quest.Type.Collect,
                    Quest.Object.SuperScorb);

        inc = new LinearSuccession(1, 2);
        start = new LinearSuccession(0, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Mine,
                    Quest.Type.Bust,
                    Quest.Object.Dynamite);

        inc = new LinearSuccession(5, 10);
        start = new LinearSuccession(0.5f, 1);
        BuildFamily<TimedQuest>(inc, start, 9,
                    LevelType.Mine,
                    Quest.Type.Timed,
                    Quest.Object.NoDamage, 1f, 999999);

        inc = new LinearSuccession(3, 2);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Mine,
                    Quest.Type.Bust,
                    Quest.Object.RedRock);

        inc = new LinearSuccession(2, 3);
        start = new LinearSuccession(0.25f, 1);
        // This is the thirteenth family (familyCount 12), so its keys are 111 for tier 0 and 1110
        // for tier 1.
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Engineering,
                    Quest.Type.Bust,
                    Quest.Object.FuelTank);

        inc = new LinearSuccession(5, 15);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Engineering,
                    Quest.Type.Collect,
                    Quest.Object.Scorb);

        inc = new LinearSuccession(2, 5);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Engineering,
                    Quest.Type.Bust,
                    Quest.Object.ForceUp);

        inc = new LinearSuccession(2, 3);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Engineering,
                    Quest.Type.RunOn,
                    Quest.Object.ConveyorForward);

        inc = new LinearSuccession(2, 2);
        start = new LinearSuccession(0.5f, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Engineering,
                    Quest.Type.Bust,
                    Quest.Object.Forklift);

        inc = new LinearSuccession(2, 2);
        start = new LinearSuccession(0, 1);
        BuildFamily<Quest>(inc, start, 8,
                    LevelType.Engineering,
                    Quest.Type.Jump,
                    Quest.Object.Pit);

        inc = new LinearSuccession(1, 2);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 4,
                    LevelType.Engineering,
                    Quest.Type.Collect,
                    Quest.Object.SuperScorb);

        inc = new LinearSuccession(2, 2);
        start = new LinearSuccession(0.5f, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Engineering,
                    Quest.Type.Bust,
                    Quest.Object.ForceDown);

        inc = new LinearSuccession(1, 2);
        start = new LinearSuccession(0, 1);
        BuildFamily<Quest>(inc, start, 8,
                    LevelType.Engineering,
                    Quest.Type.Jump,
                    Quest.Object.LightningWall);

        inc = new LinearSuccession(1, 2);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 6,
                    LevelType.Engineering,
                    Quest.Type.Collect,
                    Quest.Object.AlphaSpeed);

        inc = new LinearSuccession(5, 15);
        start = new LinearSuccession(0.5f, 1);
        BuildFamily<TimedQuest>(inc, start, 8,
                    LevelType.Engineering,
                    Quest.Type.Timed,
                    Quest.Object.Second, 1f, 999999);
        
        inc = new LinearSuccession(1, 2);
        start = new LinearSuccession(0, 1);
        BuildFamily<Quest>(inc, start, 4,
                    LevelType.Engineering,
                    Quest.Type.Collect,
                    Quest.Object.UltraBust);

        inc = new LinearSuccession(5, 10);
        start = new LinearSuccession(0.5f, 1);
        BuildFamily<TimedQuest>(inc, start, 8,
                    LevelType.Engineering,
                    Quest.Type.Timed,
                    Quest.Object.NoDamage, 1f, 999999);

        inc = new LinearSuccession(1, 2);
        start = new LinearSuccession(0, 1);
        BuildFamily<Quest>(inc, start, 8,
                LevelType.Orbit,
                Quest.Type.Bust,
                Quest.Object.ShipEntrance);

        inc = new LinearSuccession(5, 15);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 9,
        LevelType.Orbit,
        Quest.Type.Collect,
        Quest.Object.Scorb);

        inc = new LinearSuccession(2, 2);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Orbit,
                    Quest.Type.Bust,
                    Quest.Object.GravityFlipper);

        inc = new LinearSuccession(1, 2);
        start = new LinearSuccession(0, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Orbit,
                    Quest.Type.Jump,
                    Quest.Object.Pit);

        inc = new LinearSuccession(5, 15);
        start = new LinearSuccession(0.5f, 1);
        // With no trailing arguments, BuildFamily fills in the defaults 1f and
        // TreeRoot.GENERAL_SET.
        BuildFamily<TimedQuest>(inc, start, 9,
                    LevelType.Orbit,
                    Quest.Type.Timed,
                    Quest.Object.Second);

        inc = new LinearSuccession(1, 2);
        start = new LinearSuccession(0, 1);
        BuildFamily<Quest>(inc, start, 6,
                    LevelType.Orbit,
                    Quest.Type.Jump,
                    Quest.Object.MassAccelerator);

        inc = new LinearSuccession(1, 2);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 6,
                    LevelType.Orbit,
                    Quest.Type.Collect,
                    Quest.Object.AlphaSpeed);

        inc = new LinearSuccession(1, 2);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 4,
                    LevelType.Orbit,
                    Quest.Type.Collect,
                    Quest.Object.SuperScorb);

        inc = new LinearSuccession(3, 3);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 9,
                LevelType.Orbit,
                Quest.Type.Bust,
                Quest.Object.Meteor);

        inc = new LinearSuccession(5, 10);
        start = new LinearSuccession(0.5f, 1);
        BuildFamily<TimedQuest>(inc, start, 9,
                    LevelType.Orbit,
                    Quest.Type.Timed,
                    Quest.Object.NoDamage, 1f, 999999);
        
        inc = new LinearSuccession(1, 2);
        start = new LinearSuccession(0, 1);
        BuildFamily<Quest>(inc, start, 4,
                    LevelType.Orbit,
                    Quest.Type.Collect,
                    Quest.Object.UltraBust);

        inc = new LinearSuccession(3, 2);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 9,
                    LevelType.Orbit,
                    Quest.Type.Jump,
                    Quest.Object.Compactor);

        inc = new LinearSuccession(2, 6);
        start = new LinearSuccession(0.25f, 1);
        BuildFamily<Quest>(inc, start, 9,
                LevelType.Orbit,
                Quest.Type.Bust,
                Quest.Object.Indestructible);
    }

    /// <summary>
    /// Builds the family.
    /// </summary>
    /// <typeparam name="Q">Quest type to instantiate.</typeparam>
    /// <param name="pIteration">Incremeting difficulty setting.</param>
    /// <param name="pDifficulty">Difficulty setting.</param>
    /// <param name="pLimit">Number of instances to create.</param>
    /// <param name="pParameters">Level, type and object of the family, optionally followed by the two trailing constructor arguments.</param>
    static void BuildFamily<Q>(ISuccessionFunctor pIteration, ISuccessionFunctor pDifficulty, int pLimit, params object[] pParameters) where Q : Quest
    {
        // The cap keeps the keys of different families and tiers apart; it is checked before
        // anything is built.
        if (familyCount >= MAX_QUEST_FAMILY)
        {
            throw new Exception(
                    "You're getting this error because you are making " +
                    (familyCount - MAX_QUEST_FAMILY) +
                    " quest families more than " + MAX_QUEST_FAMILY + ". " +
                    "Increase the " + nameof(MAX_QUEST_FAMILY) + " constant so this error goes away.");
        }

        //parameters for all instances of this family of quests.
        pParameters.CopyTo(questParameters, 0);

        // After CopyTo, a 5-item call has also put its optional pair into slots 3 and 4, which the
        // difficulty loop overwrites, so the pair is moved to slots 6 and 7 here. A 4-item call
        // reads past the end of pParameters and throws IndexOutOfRangeException.
        if (pParameters.Length > DIFFICULTY_INDEX)
        {
            for (int i = 0; i < OPTIONAL_COUNT; i++)
            {
                questParameters[OPTIONAL_INDEX + i] = pParameters[DIFFICULTY_INDEX + i];
            }
        }
        else
        {
            // Reset each time because questParameters is shared; otherwise a short family would
            // take on the previous long family's optional values.
            questParameters[OPTIONAL_INDEX] = 1f;
            questParameters[OPTIONAL_INDEX + 1] = TreeRoot.GENERAL_SET;
        }

        for (int i = 0; i < pLimit; i++)
        {
            // The tier's base value, for example 5 * i + 5 for the first Mine family.
            float incrementingValue = pIteration.solve(i);
            for (int diff = 0; diff < DIFFICULTY_COUNT; diff++)
            {
                // The cast truncates toward zero: 1.5 * 5 = 7.5 becomes 7.
                questParameters[DIFFICULTY_INDEX + diff] = (int)(pDifficulty.solve(diff) * incrementingValue);
            }

            // An exception thrown by the constructor comes out wrapped in
            // TargetInvocationException and is not caught here.
            Q q = (Q)typeof(Q).GetConstructor(questParameterTypes).Invoke(questParameters);
            // For family 0, tier 0 gets 99 and tier 1 gets 1098, while family 1, tier 0 gets 100;
            // so every family's tier 0 sorts ahead of any tier 1.
            int sortKey = BUFFER + familyCount + MAX_QUEST_FAMILY * i;
            AddQuest(q, sortKey);
        }
        // Raised only after all tiers are added, so every tier of a family shares one column in
        // the key.
        familyCount++;
    }
    #region Data Containers
    /// <summary>
    /// Contains all Quests keyed by Quest ID.
    /// Useful for cross checking with persistence.
    /// </summary>
    /// <value>The quest map.</value>
    public static Dictionary<uint, Quest> questMap { get { return mQuestMap; } }

    /// <summary>
    /// Gets the level map, for organization of quests by major content area.
    /// </summary>
    /// <value>The level map.</value>
    public static Dictionary<LevelType, List<Quest>> levelMap { get { return mLevelMap;} }

    /// <summary>
    /// A list of all the IDs of the quests in the game.
    /// </summary>
    /// <value>The quest identifiers.</value>
    public static List<uint> questIDs { get { return mQuestIDs; } }
    #endregion
    #endregion

    #region Instance Helpers
    /// <summary>
    /// Add runs first, so a duplicate key throws before LoadFromProfile and that quest is dropped;
    /// if LoadFromProfile fails, the quest stays stored. In both cases only the message is logged
    /// and building goes on.
    /// </summary>
    static void AddQuest(Quest pQuest, int pSortKey)
    {
        try
        {
            sortedQuests.Add(pSortKey, pQuest);
            pQuest.LoadFromProfile();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Goes through sortedQuests in ascending key order: the tutorial, then tier 0 of each family
    /// in build order, then tier 1, and so on. A repeated questID makes mQuestMap.Add throw, and
    /// nothing here catches it.
    /// </summary>
    static void PopulateContainers()
    {
        foreach (KeyValuePair<int, Quest> entry in sortedQuests)
        {
            Quest q = entry.Value;
            mQuestMap.Add(q.questID, q);
            mQuestIDs.Add(q.questID);
            LevelType l = q.level;
            // Unknown-level quests land in questMap and questIDs but in no level list, so Progress
            // never counts them.
            if (l != LevelType.Unknown) { mLevelMap[l].Add(q); }
        }
    }

    /// <summary>
    /// Maps Easy, Hard and Insane to CompletedEasy, CompletedMedium and CompletedHard, then
    /// compares underlying values: true when progressState's value is at or below the target's. Any
    /// other difficulty compares against 0.
    /// </summary>
    static bool IsCompleted(Quest pQuest, int pDifficulty)
    {
        int target = 0;
        switch (pDifficulty)
        {
            case Difficulty.Easy:
                target = Convert.ToInt32(Quest.State.CompletedEasy);
                break;
            case Difficulty.Hard:
                target = Convert.ToInt32(Quest.State.CompletedMedium);
                break;
            case Difficulty.Insane:
                target = Convert.ToInt32(Quest.State.CompletedHard);
                break;
            default:
                break;
        }
        int p = Convert.ToInt32(pQuest.progressState);
        return p <= target;
    }

    static bool IsCompleted(Quest pQuest)
    {
        // True only for an exact match with CompletedEasy.
        return pQuest.progressState == Quest.State.CompletedEasy;
    }

    /// <summary>
    /// Gets the quests by level.
    /// </summary>
    /// <returns>The quests by level.</returns>
    /// <param name="pType">P type.</param>
    public static List<Quest> GetQuestsByLevel(LevelType pType)
    {

        List<Quest> levelList;
        // This fails only for a value outside the enum, since the constructor made a list for each
        // defined one; the stored list itself is returned, so changes to it change levelMap.
        bool success = levelMap.TryGetValue(pType, out levelList);
        if (!success)
        {
            throw new Exception("Level map entry not found: " + Convert.ToString(pType));
        }
        return levelList;
    }

    public static Quest GetTutorialQuest()
    {
        // Throws KeyNotFoundException if no quest has ID 0.
        return questMap[0];   //the tutorial quest has id 0
    }

    /// <summary>
    /// The overloads without arguments fill in the current level type and the current profile's
    /// difficulty.
    /// </summary>
    public static float Progress()
    {
        return Progress(LevelManager.currentLevelType, Profile.current.difficulty);
    }
    public static float Progress(LevelType pType)
    {
        return Progress(pType, Profile.current.difficulty);
    }
    public static float Progress(int pDifficulty)
    {
        return Progress(LevelManager.currentLevelType, pDifficulty);
    }
    public static float Progress(LevelType pType, int pDifficulty)
    {
        // total is a float so the division is not integer division: 25 of 100 gives 0.25 rather
        // than 0. A level with no quests gives 0/0, which is NaN.
        float total = levelMap[pType].Count;
        return CountCompletedByLevel(pType, pDifficulty) / total;
    }

    public static int CountCompletedByLevel(LevelType pType, int pDifficulty)
    {
        Quest.State state = Quest.StateFromDifficulty(pDifficulty);
        List<Quest> qList = levelMap[pType];
        int counter = 0;
        for (int i = 0; i < qList.Count; i++)
        {
            // Counts quests whose state is at or past the difficulty's state in the enum's order.
            if (qList[i].progressState >= state) { counter++; }
        }
        return counter;

    }

    public static void Localize()
    {
        // Includes the tutorial quest, which is in questMap though in no level list.
        foreach (Quest q in questMap.Values)
        {
            q.Localize();
        }
    }

    public static void ReloadFromProfile()
    {
        foreach (Quest q in questMap.Values)
        {
            // Repeats the load that AddQuest did while building, but here an exception is not
            // caught and stops the loop.
            q.LoadFromProfile();
        }
    }
    #endregion
}
