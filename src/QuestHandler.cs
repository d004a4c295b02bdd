using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("JALDANIX/Kovo/Quest Handler")]
public class QuestHandler : KovoBehaviour {
	public const int MAX_ACTIVE_QUESTS = 2;
	public const float GENERAL_SET_WEIGHT = 0.1f;
	public const int INVALID_QUEST_ID = -999;
	
	private const int ACTIVE_QUESTS_RESERVE_COUNT = 10;
	private const int MAP_QUESTS_RESERVE_COUNT = 30;
	
	public List<Quest> activeQuests { get; protected set; }
	public List<Quest> allocatedQuests { get; protected set; }
	public float lastWinTime { get; protected set; }
	
	//internal
	private float totalWeight;
	
	private Quest.State targetProgressState;
	
	private Quest exclusiveQuest = null;
	private List<Quest> questsByLevel;
	private Dictionary<uint, List<Quest>> activeQuestsByObjective;
	
	protected void Awake() {
		totalWeight = GENERAL_SET_WEIGHT;
		targetProgressState = Quest.StateFromDifficulty(Profile.current.difficulty);
		 
		questsByLevel = QuestManager.GetQuestsByLevel(LevelManager.currentLevelType);
		
		activeQuests = new List<Quest>(ACTIVE_QUESTS_RESERVE_COUNT);
		activeQuestsByObjective = new Dictionary<uint, List<Quest>>();
		
		allocatedQuests = new List<Quest>(MAX_ACTIVE_QUESTS);
		
		ScoreScreen.questsBeaten = (uint)QuestManager.CountCompletedByLevel(LevelManager.currentLevelType, Profile.current.difficulty);
	}
	
	protected void Update() {
		for (int i = activeQuests.Count-1; i >= 0; i--) {
			Quest q = activeQuests[i];
			q.Tick();
			if (q.isFinished) {
				if (q.isSuccessful) {
					Win(q);
				} else {
					Lose(q);
				}
				RemoveActive(q);
			}
		}
	}
	
	private void Win(Quest inQuest) {
		lastWinTime = Time.time;
		
		Profile.current.PromoteQuest(inQuest.questID, targetProgressState);
		CheevoManager.CheevoQuestCompletion(LevelManager.currentLevelType, true);
		
		ScoreScreen.questsBeaten++;
		if (QuestManager.Progress() >= 1.0f) {
		}
	}
	
	private void Lose(Quest inQuest) {
	}
	
	public override void KovoDied() {
		base.KovoDied ();
		ResetAllActive ();
	}
	
	public override void KovoRespawned () {
		base.KovoRespawned();
	}
	
	#region Quest Interface
	public bool IsActive(int pQuestID) {
		foreach (var q in activeQuests) {
			if(q.questID == pQuestID) return true;
		}
		return false;
	}
	
	public void AddActive(Quest pQuest) {
		if (activeQuests.Count >= MAX_ACTIVE_QUESTS) return;
		if (activeQuests.Contains(pQuest)) return;
		
		QuestFeedback.instance.StartFeedback(pQuest);
		
		activeQuests.Add(pQuest);
		if(!activeQuestsByObjective.ContainsKey(pQuest.objectiveID)) {
			activeQuestsByObjective.Add(pQuest.objectiveID, new List<Quest>(ACTIVE_QUESTS_RESERVE_COUNT));
		}
		activeQuestsByObjective[pQuest.objectiveID].Add(pQuest);
		pQuest.Activate();
		totalWeight += pQuest.chunkGreed;
		
		if (pQuest == QuestManager.GetTutorialQuest()) {
			exclusiveQuest = pQuest;
			
			QuestTutorial.instance.StartTutorial();
		}
		
	}
	
	public void RemoveActive(Quest pQuest) {
		if (pQuest == exclusiveQuest) {
			exclusiveQuest = null;
		}
		
		if (activeQuests.Contains(pQuest)) {
			totalWeight -= pQuest.chunkGreed;
			QuestFeedback.instance.StopFeedback(pQuest);
			pQuest.Deactivate();
			activeQuests.Remove(pQuest);
						
			activeQuestsByObjective[pQuest.objectiveID].Remove(pQuest);
		}
	}
	
	public void SetObjectivePoints(uint pObjectiveID, int pPoints) {
		List<Quest> quests;
		if (activeQuestsByObjective.TryGetValue(pObjectiveID, out quests)) {
			foreach (var q in quests) {
				q.currentPoints = pPoints;
			}
		}
	}
	
	public void SetObjectivePoints(Quest.Object qObject, int pPoints) {
		foreach(Quest q in activeQuests) {
			if(q.questObject == qObject) q.currentPoints = pPoints;
		}	
	}
	
	public void AddObjectivePoints(uint pObjectiveID, int pPoints) {
		List<Quest> quests;
		if (activeQuestsByObjective.TryGetValue(pObjectiveID, out quests)) {
			foreach (var q in quests) {
				q.currentPoints += pPoints;
			}
		}
	}
	
	public void RemoveObjectivePoints(uint pObjectiveID, int pPoints) {
		List<Quest> quests;
		if (activeQuestsByObjective.TryGetValue(pObjectiveID, out quests)) {
			foreach (var q in quests) {
				q.currentPoints -= pPoints;
			}
		}
	}
	
	public void ResetAllActive() {
		foreach (var q in activeQuests) {
			if(q != QuestManager.GetTutorialQuest())q.currentPoints = 0;
		}
	}
	#endregion
	
	#region Spawn Interface
	public int PickNextSpawnSet() {
		if (exclusiveQuest != null) return exclusiveQuest.treeSetID;
		
		float pick = Random.value * totalWeight;
		
		for (int i = 0; i < activeQuests.Count; i++) {
			pick -= activeQuests[i].chunkGreed;
			if (pick < Mathf.Epsilon) return activeQuests[i].treeSetID;
		}
			
		return TreeRoot.GENERAL_SET;
	}
	
	public Quest PickNextQuest() {
		foreach (Quest q in questsByLevel) {
			if (q.IsCandidate(targetProgressState) && !activeQuests.Contains(q)) {
				return q;
			}
		}
		return null;
	}
	
	public bool ShouldSpawnQuest() {
		return exclusiveQuest == null && activeQuests.Count + allocatedQuests.Count < MAX_ACTIVE_QUESTS;
	}
	
	public void AddAllocated(Quest pQuest) {
		if (!allocatedQuests.Contains(pQuest)) {
			allocatedQuests.Add(pQuest);
			pQuest.SetAllocated(true);
		}
	}
	
	public void RemoveAllocated(Quest pQuest) {
		if (allocatedQuests.Remove(pQuest)) {
			pQuest.SetAllocated(false);
		}
	}
	#endregion
}
