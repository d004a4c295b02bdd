using UnityEngine;

public class QuestFeedbackIcon : MonoBehaviour {
	public Quest.Object questObjective;
}
