/*
 * Fills one quest row with its number, title, description and the trophies for the difficulty
 * reached.
 */
using UnityEngine;

public class QuestSelectEntry : ScrollEntry {
	[SerializeField] UILabel number;
	[SerializeField] UILabel title;
	[SerializeField] UILabel description;
	[SerializeField] UITexture[]	trophies;

	public void Change(int pIndex, Quest pQuest) {
		// Numbers are one-based and zero-padded, so index 0 shows 01.
		number.text = string.Format("{0:D2}.", pIndex + 1);
		title.text = pQuest.title;
		string text = pQuest.requiredPointsEasy + " / " + pQuest.requiredPointsMedium + " / " + pQuest.requiredPointsHard;
		description.text = Localizer.ReplaceTokens(pQuest.description, "`n", text );

		int index = Quest.DifficultyFromState(pQuest.progressState);
		// Trophies at or below the reached difficulty index are shown; index 1 shows the first
		// two.
		for (int i = 0; i < trophies.Length; i++)
			trophies[i].gameObject.SetActiveRecursively(i <= index);
	}
}
