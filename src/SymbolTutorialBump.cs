using System;
using UnityEngine;

/// <summary>
/// Object gets pushed to the right if Kovo passes the Shoe Tutorial quest
/// </summary>
[AddComponentMenu("JALDANIX/Interactives/Symbols/Tutorial Bump")]
public class SymbolTutorialBump : Symbol
{
	public override void Randomize()
	{
        // Applies once the tutorial quest's progress state reaches at least 10.
        if (QuestManager.GetTutorialQuest().progressState >= Quest.State.CompletedEasy)
		{
            // Each call moves the object another 1.5 units along world x.
            transform.Translate(Vector3.right * 1.5f, Space.World);
        }
	}
	
	void Reset()
	{
		priority = SymbolPriority.Late;
	}
}
