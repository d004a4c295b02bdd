/*
 * Defines a quest: its type and target object, point goals for three difficulty levels, localized
 * texts and run-time progress. The constructor derives numeric IDs from zero-padded type and
 * object codes plus a static per-objective counter, then builds localization keys and calls
 * Localize. Activate picks the goal and description for the current profile difficulty, registers
 * with QuestLog, shows QuestDialog and runs activateActions. Each later change to currentPoints
 * updates percent and success and notifies QuestLog and QuestFeedback. Deactivate removes the
 * quest from the log and runs deactivateActions.
 */
using System.Collections.Generic;
using UnityEngine;

public class Quest {
  private const string DEFAULT_TITLE_KEY = "DEFAULT_QUEST_TITLE";
  private const string DEFAULT_DESCRIPTION_KEY = "DEFAULT_QUEST_DESCRIPTION";
  private const string DEFAULT_LOG_KEY = "DEFAULT_QUEST_LOG";
  private const int OBJECT_DIGITS = 5;
  public enum Type {
    Tutorial = 0,
    Bust = 1,
    Dodge = 2,
    Jump = 3,
    Collect = 4,
    Timed = 5,
    RunOn = 6,
  }
  public enum Object {
    None = 0,

    Second = 1,
    NoDamage = 2,

    Scorb = 3,
    SuperScorb = 4,
    AlphaSpeed = 5,
    UltraBust = 6,

    Pit = 7,
    LongPit = 8,

    Powerup = 9,

    Destructible = 10,
    Indestructible = 11,

    ForceUp = 12,
    ForceDown = 13,

    BlueRock = 100,
    BlueStalactite = 101,

    RedRock = 102,
    RedStalactite = 103,

    AllRocks = 104,
    Nuke = 105,
    Dynamite = 106,
    Lavafall = 107,

    Powercell = 200,
    FuelTank = 201,
    FuelTankForceUp = 202,
    FuelTankForceDown = 203,
    FloatingForceUp = 204,
    FloatingForceDown = 205,
    Forklift = 206,
    ConveyorForward = 207,
    ConveyorBackward = 208,
    SpikeDog = 209,
    LightningWall = 210,
    MovingPanel = 211,
    Spinner = 212,
    ForkliftAnvil = 213,

    SpiderBro = 300,
    LiquidTube = 301,
    Meteor = 302,
    MovingMeteor = 303,
    RotatingMeteor = 304,
    GravityFlipper = 305,
    ShipEntrance = 306,
    MassAccelerator = 307,
    SnakeTank = 308,
    SpikeTesla = 309,
    SpikeTeslaWall = 310,
    Compactor = 311,
  }
  public enum State {
    GameLocked = -10,
    UserLocked = -5,
    Available = 0,
    Attempted = 5,
    CompletedEasy = 10,
    CompletedMedium = 20,
    CompletedHard = 30,
  }

  public class Data {
    public uint ID;
    /// <summary>
    /// New records start GameLocked until a state is assigned.
    /// </summary>
    public State state = State.GameLocked;
  }

  public delegate void QuestAction(Quest pQuest);

  public bool isLocked;
  public readonly int requiredPointsEasy;
  public readonly int requiredPointsMedium;
  public readonly int requiredPointsHard;

  readonly string titleKey;
  readonly string descriptionKey;
  readonly string logKey;
  public readonly uint questID;

  /// <summary>
  /// Backing field for currentPoints; Activate writes it directly before the setter runs.
  /// </summary>
  int mCurrentPoints;

  public Quest(LevelType pLevel, Type pType, Object pObject,
    int inReqEasy, int inReqMedium, int inReqHard,
    float inGreed = 1.0f, int inSetID = TreeRoot.GENERAL_SET) {
    level = pLevel;
    type = pType;
    questObject = pObject;
    requiredPointsEasy = inReqEasy;
    requiredPointsMedium = inReqMedium;
    requiredPointsHard = inReqHard;
    chunkGreed = inGreed;
    treeSetID = inSetID;

    activateActions = new List<QuestAction>();
    deactivateActions = new List<QuestAction>();

    // Objective unique identifier.
    string objectiveIDStr = GetObjectiveIDStr(type, questObject);
    // For type Dodge (2) and object Pit (7) the string is "020007", giving objectiveID 20007.
    objectiveID = System.Convert.ToUInt32(objectiveIDStr);

    // Quest unique identifier.
    string questIDStr = objectiveIDStr + GetIndividualStr(objectiveID);
    // Appends a three-digit counter, so the first Dodge/Pit quest gets "020007001" (questID
    // 20007001) and the next gets 20007002.
    questID = System.Convert.ToUInt32(questIDStr);

    // Localization keys.
    string typeKey = System.Convert.ToString(type).ToUpper();
    titleKey = "QUEST_TITLE_" + typeKey;
    // The title key uses the type only, e.g. QUEST_TITLE_DODGE, while the description and log keys
    // add the object, e.g. QUEST_DESC_DODGE_PIT.
    typeKey = typeKey + "_" + System.Convert.ToString(questObject).ToUpper();
    descriptionKey = "QUEST_DESC_" + typeKey;
    logKey = "QUEST_LOG_" + typeKey;

    Localize();
  }

  // We need to identify the individual sub chunked quests by a number in their ID.
  // Therefore we need to keep count once seeing that a quest exists.
  private static Dictionary<uint, uint> mCountMap = new Dictionary<uint, uint>();

  public List<QuestAction> activateActions { get; protected set; }
  public List<QuestAction> deactivateActions { get; protected set; }

  /// <summary>
  /// Counts quests per objective ID across all instances, in construction order. Key 0 (Tutorial
  /// with None) is post-incremented, so its first quest gets "000"; any other key is
  /// pre-incremented, so its first quest gets "001".
  /// </summary>
  private static string GetIndividualStr(uint pKey) {
    if (!mCountMap.ContainsKey(pKey)) {
      mCountMap.Add(pKey, 0);
    }
    uint targetValue = (pKey == 0 ? mCountMap[pKey]++ : ++mCountMap[pKey]);
    return string.Format("{0:D3}", targetValue);
  }

  /// <summary>
  /// Easy maps to CompletedEasy, Hard to CompletedMedium and Insane to CompletedHard; any other
  /// value throws.
  /// </summary>
  public static State StateFromDifficulty(int pDifficulty) {
    switch (pDifficulty) {
      case Difficulty.Easy:
        return Quest.State.CompletedEasy;
      case Difficulty.Hard:
        return Quest.State.CompletedMedium;
      case Difficulty.Insane:
        return Quest.State.CompletedHard;
      default:
        throw new System.Exception("Unknown difficulty value.");
    }
  }

  /// <summary>
  /// Reverses StateFromDifficulty; states that are not completions return -1.
  /// </summary>
  public static int DifficultyFromState(State pState) {
    switch (pState) {
      case State.CompletedEasy:
        return Difficulty.Easy;
      case State.CompletedMedium:
        return Difficulty.Hard;
      case State.CompletedHard:
        return Difficulty.Insane;
      default:
        return -1;
    }
  }

  public static string GetObjectiveIDStr(
    Quest.Type pType, Quest.Object pObject) {
    // The type is padded to two digits and the object to four, e.g. Compactor (311) becomes
    // "0311".
    string typeString = string.Format("{0:D2}", System.Convert.ToInt16(pType));
    string objectString = string.Format("{0:D4}", System.Convert.ToInt16(pObject));
    return typeString + objectString;
  }

  public LevelType level { get; protected set; }
  public Type type { get; protected set; }
  public Object questObject { get; protected set; }
  public float chunkGreed { get; protected set; }
  public int treeSetID { get; private set; }
  public int currentPoints {
    get {
      return mCurrentPoints;
    }
    set {
      // Writes are ignored once the quest is successful. Otherwise the value is clamped to
      // 0..requiredPoints: with requiredPoints 20, setting 25 stores 20, percent becomes 1 and
      // isSuccessful turns true, which blocks further writes until Activate clears it.
      if (!isSuccessful) {
        mCurrentPoints = Mathf.Clamp(value, 0, requiredPoints);
        percent = 1.0f * currentPoints / (1.0f * requiredPoints);
        percent = Mathf.Clamp01(percent);
        isSuccessful = currentPoints >= requiredPoints;
        // Every accepted write, even one that leaves the value unchanged, notifies the log and the
        // feedback.
        QuestLog.UpdateEntry(this);
        QuestFeedback.instance.ProgressFeedback(this);
      }
    }
  }
  public int requiredPoints { get; protected set; }
  public float percent { get; protected set; }
  public bool isFinished { get; protected set; }
  public bool isSuccessful { get; protected set; }
  public uint objectiveID { get; private set; }
  public string title { get; protected set; }
  public string description { get; protected set; }
  public string logString { get; protected set; }
  public State progressState { get; protected set; }
  public bool isAllocated { get; protected set; }
  public string descriptionEasy { get; protected set; }
  public string descriptionMedium { get; protected set; }
  public string descriptionHard { get; protected set; }

  public virtual void Tick() {
    // Success is copied into isFinished only when Tick runs, so isFinished can lag isSuccessful by
    // one tick.
    isFinished = isSuccessful;
  }

  public void Localize() {
    title = Localizer.GiveText(titleKey, DEFAULT_TITLE_KEY);
    description = Localizer.GiveText(descriptionKey, DEFAULT_DESCRIPTION_KEY);
    logString = Localizer.GiveText(logKey, DEFAULT_LOG_KEY);
    // Each variant puts that difficulty's point goal in place of the "`n" token in the localized
    // description.
    descriptionEasy = Localizer.ReplaceTokens(description, "`n", requiredPointsEasy);
    descriptionMedium = Localizer.ReplaceTokens(description, "`n", requiredPointsMedium);
    descriptionHard = Localizer.ReplaceTokens(description, "`n", requiredPointsHard);
  }

  public void Activate() {
    mCurrentPoints = 0;
    // Must be set before currentPoints below, because the setter clamps against it; an unknown
    // difficulty throws here.
    requiredPoints = GetRequiredPointsByDifficulty(Profile.current.difficulty);
    description = GetDescriptionByDifficulty(Profile.current.difficulty);
    QuestLog.AddActive(this);
    QuestDialog.Display(this);
    // Cleared before currentPoints is assigned, because the setter ignores writes while
    // isSuccessful is true. The assignment then recomputes percent and notifies QuestLog and
    // QuestFeedback.
    isSuccessful = false;
    currentPoints = 0;
    // The actions run in list order, after the quest is logged and displayed.
    for (int i = 0; i < activateActions.Count; ++i) {
        activateActions[i].Invoke(this);
    }
  }

  public void Deactivate() {
    QuestLog.RemoveActive(this);
    // Points and success are left as they are; the next Activate resets them.
    for (int i = 0; i < deactivateActions.Count; ++i) {
        deactivateActions[i].Invoke(this);
    }
  }

  /// <summary>
  /// Easy, Hard and Insane select the easy, medium and hard goals; other values throw
  /// InvalidOperationException.
  /// </summary>
  public int GetRequiredPointsByDifficulty(int inDifficulty) {
    switch (inDifficulty) {
      case Difficulty.Easy:
        return requiredPointsEasy;
      case Difficulty.Hard:
        return requiredPointsMedium;
      case Difficulty.Insane:
        return requiredPointsHard;
      default:
        throw new System.InvalidOperationException("Unknown difficulty value");
    }
  }

  public string GetDescriptionByDifficulty(int inDifficulty) {
    switch (inDifficulty) {
      case Difficulty.Easy:
        return descriptionEasy;
      case Difficulty.Hard:
        return descriptionMedium;
      case Difficulty.Insane:
        return descriptionHard;
      default:
        throw new System.InvalidOperationException("Unknown difficulty value");
    }
  }

  public void LoadFromProfile() {
    Data questState = Profile.current.GetQuestDataByID(questID, false);
    // If the profile has no record, progressState keeps its previous value.
    if (questState != null) {
      progressState = questState.state;
    }
  }

  public void ResetProgressState() {
    progressState = State.Available;
  }

  public void SetAllocated(bool inAllocated) {
    isAllocated = inAllocated;
  }

  public bool IsCandidate(State pState) {
    // Compares the enums' numeric values: with pState CompletedEasy (10), an Available (0) or
    // Attempted (5) quest qualifies if it is neither allocated nor locked.
    return progressState < pState && !isAllocated && !isLocked;
  }
}
