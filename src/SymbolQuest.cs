/*
 * Fills a quest slot when symbols are randomized. If the quest handler wants a quest and picks
 * one, its ID goes to the BountyAddQuest, the object activates and each child QuestBlock is
 * configured for it. Otherwise the object is deactivated. Cleanup later releases the allocated
 * quest and clears it, so a second call does nothing.
 */
using UnityEngine;

/// <summary>
/// Symbol Quest, requests a new quest from the Quest Handler.
/// </summary>
[AddComponentMenu("JALDANIX/Interactives/Symbols/Quest")]
[RequireComponent(typeof(BountyAddQuest))]
public class SymbolQuest : Symbol
{
	BountyAddQuest bountyAddQuest;
	QuestBlock[] questBlocks;
	
	Quest next;
	
	QuestHandler questHandler { get { return KovoFinder.instance.questHandler; } }
	
	/// <summary>
	/// Late priority makes this symbol randomize in the late pass.
	/// </summary>
	void Reset()
	{
		priority = SymbolPriority.Late;
	}
	
	void Awake()
	{
		bountyAddQuest = GetComponent<BountyAddQuest>();
		questBlocks = GetComponentsInChildren<QuestBlock>();
	}
	
	public override void Randomize()
	{
        if (questHandler.ShouldSpawnQuest())
        {
            next = questHandler.PickNextQuest();
            
            if(next != null)
            {   
            	bountyAddQuest.questID = next.questID;
            	gameObject.SetActiveRecursively(true);
        		
                for (int i = 0; i < questBlocks.Length; i++)
                {
                    questBlocks[i].ConfigureFor(next);
                    questHandler.AddAllocated(next);
                }
            }
			else
			{
				gameObject.SetActiveRecursively(false);
			}
        }
        else
        {
			gameObject.SetActiveRecursively(false);
        }
	}
	
	public override void Cleanup()
	{
		if(enabled && next != null)
		{
			questHandler.RemoveAllocated(next);
			next = null;
		}
	}
}
