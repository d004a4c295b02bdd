/*
 * Turns a bust into a new active quest for Kovo, found by ID in the quest manager's map.
 */
using UnityEngine;
using System;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Add Quest")]
public class BountyAddQuest : Bounty
{
	public uint questID;
	
	public override void DoBounty(KovoCollision inKovo, BustType inBustType)
	{
		Quest quest;
		// An ID missing from the map throws rather than failing silently.
		if (!QuestManager.questMap.TryGetValue(questID, out quest))
			throw new Exception("Couldn't find quest ID: " + questID);
		
		inKovo.questHandler.AddActive(quest);
		// The quest is marked as not allocated after it has been added as active.
		quest.SetAllocated(false);
	}
}
