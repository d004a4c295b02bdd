using UnityEngine;

/// <summary>
/// Zone quest reset sets the quest id specified by
/// the given type and object back to 0
/// </summary>
[AddComponentMenu("JALDANIX/Interactives/Zones/Quest Reset")]
[RequireComponent(typeof(ZoneHandler))]
public class ZoneQuestReset : ZoneQuest
{
	public override void DoQuestEffect(KovoCollision inKovo)
	{
		// Sets the points back to 0 instead of adding to them.
		inKovo.questHandler.SetObjectivePoints(objectiveID, 0);
	}
}
