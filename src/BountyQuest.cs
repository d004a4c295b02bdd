/*
 * Adds points to a quest objective on each bust and shows progress feedback at the parent object.
 * The objective ID is built once in Awake from the type and object fields.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Quest")]
[RequireComponent(typeof(BustHandler))]
public class BountyQuest : Bounty
{
	#region Globals

	[SerializeField]
	private Quest.Type questType;
	[SerializeField]
	private Quest.Object questObject;

	protected uint objectiveID;
	
	[SerializeField]
	private int points = 1;
	
	#endregion
	
	private void Awake()
	{
		// The ID string must parse as an unsigned integer, or Convert.ToUInt32 throws and Awake
		// stops.
		objectiveID = System.Convert.ToUInt32(Quest.GetObjectiveIDStr(questType, questObject));
	}

	public override void DoBounty (KovoCollision pKovo, BustType inBustType)
	{
		pKovo.questHandler.AddObjectivePoints(objectiveID, points);
		
		// The feedback is anchored to the parent's transform, so this object needs a parent.
		QuestFeedback.instance.DiageticProgressFeedback(objectiveID, transform.parent.transform);
	}
}
