/*
 * Adds one point to a quest objective when Kovo enters or, by default, exits the zone. Awake turns
 * the type and object into a numeric objective ID with Convert.ToUInt32, which throws if the
 * string is not a number. Subclasses override DoQuestEffect to change the action.
 */
using System;
using UnityEngine;

/// <summary>
/// Zone quest adds 1 to the quest id specified by
/// the given type and object
/// </summary>
[AddComponentMenu("JALDANIX/Interactives/Zones/Quest")]
[RequireComponent(typeof(ZoneHandler))]
public class ZoneQuest : ZoneEffect
{
	[SerializeField] Quest.Type questType;
	[SerializeField] Quest.Object questObject;
	protected uint objectiveID;
	[SerializeField] protected ZoneEffectTime hook = ZoneEffectTime.OnExit;
	
	void Awake()
	{
		objectiveID = Convert.ToUInt32(Quest.GetObjectiveIDStr(questType, questObject));
	}
	
	public override bool ZoneEnter(KovoCollision inKovo)
	{
		if(hook == ZoneEffectTime.OnEnter)
		{
			DoQuestEffect(inKovo);
		}
		return false;
	}
	
	public override void ZoneExit(KovoCollision inKovo)
	{
		if(hook == ZoneEffectTime.OnExit)
		{
			DoQuestEffect(inKovo);
		}
	}
	
	public virtual void DoQuestEffect(KovoCollision inKovo)
	{
		inKovo.questHandler.AddObjectivePoints(objectiveID, 1);
	}
}
