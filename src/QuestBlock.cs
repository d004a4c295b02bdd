using UnityEngine;

/// <summary>
/// One block of a quest symbol. Configured for the quest the symbol spawns, it shows that quest's
/// objective: of its children marked with a QuestFeedbackIcon, only the one for the quest's object
/// stays active. Children without the mark are left as they are.
/// </summary>
[AddComponentMenu("JALDANIX/Interactives/Symbols/Quest Block")]
public class QuestBlock : MonoBehaviour
{
	public void ConfigureFor(Quest pQuest)
	{
		foreach (Transform tChild in transform)
		{
			QuestFeedbackIcon tIcon = tChild.GetComponent<QuestFeedbackIcon>();
			if (tIcon != null)
			{
				tChild.gameObject.SetActiveRecursively(tIcon.questObjective == pQuest.questObject);
			}
		}
	}
}
