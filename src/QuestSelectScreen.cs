/*
 * Lists the quests of the current level in a pooled scroll list sized for the level with the most
 * quests.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestSelectScreen : ScrollScreen<QuestSelectEntry> {
	protected override void Awake() {
		// length must be set before base.Awake, since that call builds the pool from it.
		for (int i = 0, count = (int)LevelType.PlayableLevelCount; i < count; i++) {
			LevelType levelType = (LevelType)i;
			List<Quest> quests = QuestManager.GetQuestsByLevel(levelType);
			length = Mathf.Max(length, quests.Count);
		}	
		base.Awake();
	}

	protected override void ActivateDerived(bool pValue) {
		focus = pValue;
		List<Quest> levelQuests = QuestManager.GetQuestsByLevel(LevelManager.currentLevelType);

		for (int i = 0; i < list.Count; i++) {
			// Rows beyond the level's quest count are hidden; the others are refilled even when
			// deactivating.
			bool active = i < levelQuests.Count;
			list[i].gameObject.SetActiveRecursively(pValue && active);
			if (active)
				list[i].Change(i, levelQuests[i]);
		}
	}

	string GetNextQuestText(List<Quest> pLevelQuests) {
		// Returns the first quest that is a candidate for the profile's difficulty, numbered
		// one-based, or an empty string if there is none.
		Quest.State difficultyCandidate = Quest.StateFromDifficulty(Profile.current.difficulty);

		for(int i = 0; i < pLevelQuests.Count; i++)
			if(pLevelQuests[i].IsCandidate(difficultyCandidate))
				return string.Format("Next Quest is [FFFFFF]   {0:D2}. {1} [-]", i + 1, pLevelQuests[i].title);
		
		return string.Empty;
	}
}
