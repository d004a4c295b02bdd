/*
 * Holds one player's saved state as a plain object that ProfileIO serializes with JsonFx:
 * settings, friends, quests, per-level records, messages and a set of integer counters. Levels and
 * quests are created on demand by their lookup methods, so callers get a usable record for any
 * level type and, when asked, for any quest ID. PromoteQuest ties the quest table in QuestManager
 * to this record, and the global counters sum across every stored level.
 */
using System.Collections.Generic;

using UnityEngine;

using JsonFx.Json;

using TGIAPI;

[JsonOptIn]
public class ProfileData
{
	[JsonOptIn] public string name = "Default";
	[JsonOptIn] public bool camAngled = false;
	[JsonOptIn] public List<FriendData> friends = new List<FriendData>();
	[JsonOptIn] public List<Quest.Data> quests = new List<Quest.Data>();
	[JsonOptIn] public List<int> cheevos = new List<int>();
	[JsonOptIn] public float camShake = 0.25f;
	[JsonOptIn] public Dictionary<string, LevelData> levels = new Dictionary<string, LevelData>();
	[JsonOptIn] public Dictionary<string, AchievementObject> playerCheevos;
	
	// handle more tutorials
	[JsonOptIn] public int FirstTimeTutorial = 0;

	public bool lazyLogin = true;
	
	[JsonOptIn] public PlayerInfo thePlayer = new PlayerInfo();
	[JsonOptIn] public Dictionary<string, Message> receivedMessages = new Dictionary<string, Message>();

	
	[JsonOptIn] public int busts;
	[JsonOptIn] public int meters;
	[JsonOptIn] public int stalactites;
	[JsonOptIn] public int superscorbs;
	[JsonOptIn] public int forcejumps;
	[JsonOptIn] public int gravflips;
	[JsonOptIn] public int alphas;
	[JsonOptIn] public int nukes;
	[JsonOptIn] public int dynamites;
	[JsonOptIn] public int accelerators;
	[JsonOptIn] public int introskips;
	[JsonOptIn] public int jumpsaves;
	[JsonOptIn] public int ultras;
	[JsonOptIn] public int redbusts;
	[JsonOptIn] public int jumps;
	
	public string serialToken = string.Empty;
	public string shoppingCartMorsel = string.Empty;
	public Dictionary<string, ProductObject> allProducts = new Dictionary<string, ProductObject>();
	public Dictionary<string, bool> ModesPlayed = new Dictionary<string, bool>();
	
	[JsonOptIn] public int mDifficulty = 0;
	/// <summary>
	/// Setting difficulty clamps into the range Difficulty.Easy to Difficulty.Insane before storing
	/// in mDifficulty.
	/// </summary>
	[JsonOptIn] public int difficulty {
		get {
			return mDifficulty;
		}
		set {
			mDifficulty = Mathf.Clamp(value, Difficulty.Easy, Difficulty.Insane);
		}
	}
	
	public LevelData GetLevel(LevelType pType)
	{
		// Levels are keyed by the enum's integer value as a decimal string, so a level type with
		// value 3 uses key "3". An unseen key gets a new LevelData added to the table, so a
		// missing level is created rather than reported as absent.
		string key = ( (int)pType ).ToString();
		LevelData ld;
		if(!levels.TryGetValue(key, out ld))
		{
			ld = new LevelData();
			levels.Add(key, ld);
		}
		
		return ld;
	}
	
	public Quest.Data GetQuestDataByID(uint pID)
	{
		return GetQuestDataByID(pID, false);
	}
	public Quest.Data GetQuestDataByID(uint inID, bool inCreateIfNotFound)
	{
		// The search stops at the first match, so with duplicate IDs the earliest entry wins.
		// Without inCreateIfNotFound, an unknown ID returns null.
		Quest.Data qd = null;
		
		// sequentially search the quests collection until we find the right one...
		for(int q=0; q<quests.Count && qd==null; q++)
		{
			if(quests[q].ID == inID)
				qd = quests[q];
		}
		
		// check if we didn't find one, and if we're allowed to make a new one:
		if(qd == null && inCreateIfNotFound)
		{
			// making a new one!
			qd = new Quest.Data();
			qd.ID = inID;
			quests.Add(qd);
		}
		
		return qd;
	}
	
	/// <summary>
	/// A quest already past inMinimumState keeps its state; unknown IDs are ignored.
	/// </summary>
	public void PromoteQuest(uint inID, Quest.State inMinimumState)
	{
		Quest q; 
		if(QuestManager.questMap.TryGetValue(inID, out q))
		{
			// The record is created if missing, and the live Quest reloads afterward so it
			// reflects the new state.
			Quest.Data qd = GetQuestDataByID(q.questID, true);
			if(qd.state < inMinimumState)
				qd.state = inMinimumState;
			q.LoadFromProfile();
		}
	}
	
	public int GetGlobalPlayCount()
	{
		int playCount = 0;
		// Sums totalPlayCount over every stored level, including levels that GetLevel created and
		// that were never played.
		foreach(var pair in levels)
		{
			playCount += pair.Value.totalPlayCount;
		}
		return playCount;
	}
	
	public int GetGlobalRunCount()
	{
		int runCount = 0;
		foreach(var pair in levels)
		{
			runCount += pair.Value.totalRunCount;
		}
		return runCount;
	}
}
