/*
 * Takes points away from a quest objective on a failed bust instead of clearing it.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Penalties/Quest")]
[RequireComponent(typeof(BustHandler))]
public class PenaltyQuest : PenaltyQuestReset
{
	[SerializeField]
	protected int points = 1;
	
	public override void DoPenalty (KovoCollision inKovo)
	{
		// objectiveID comes from the Awake inherited from PenaltyQuestReset.
		inKovo.questHandler.RemoveObjectivePoints(objectiveID, points);
	}
}
