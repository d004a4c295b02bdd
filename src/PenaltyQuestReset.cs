/*
 * Sets a quest objective's points to zero when a bust fails.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Penalties/Quest Reset")]
[RequireComponent(typeof(BustHandler))]
public class PenaltyQuestReset : Penalty
{
	#region Globals
	
	[SerializeField]
	private Quest.Type questType;
	[SerializeField]
	private Quest.Object questObject;
	
	protected uint objectiveID;
	
	#endregion
	
	private void Awake()
	{
		// The string must parse as an unsigned integer, or Convert.ToUInt32 throws and objectiveID
		// keeps its default.
		objectiveID = System.Convert.ToUInt32(Quest.GetObjectiveIDStr(questType, questObject));
	}
	
	public override void DoPenalty (KovoCollision inKovo)
	{
		// Any progress already made on the objective is wiped, not just reduced.
		inKovo.questHandler.SetObjectivePoints(objectiveID, 0);
	}
}
