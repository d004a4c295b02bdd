using UnityEngine;
using ZalriVex;

/// <summary>
/// Sets the children of this object active (or not) based on the
/// difficulty. To select auto-enable, pass in numbers over one.
/// </summary>
public class SymbolDifficulty : Symbol
{
	public float percentEasy = 0.0f;
	public float percentMedium = 0.5f;
	public float percentHard = 1.0f;
	
	public override void Randomize()
	{
		// 0, 1 and 2 map to easy, medium and hard. Any other difficulty logs a warning and uses 1.
		var targetPercent = DifficultyToPercent(Profile.current.difficulty);
		// Random.value never exceeds 1, so 0 never activates and a value over 1 always activates.
		// For example, 0.5 activates about half the time.
		var isActive = UnityEngine.Random.value < targetPercent;
		// Applies to this object and every child.
		gameObject.SetActiveRecursively(isActive);
	}
	
	private float DifficultyToPercent(int inDifficulty)
	{
        switch(inDifficulty)
		{
            case Difficulty.Easy: return(percentEasy);
            case Difficulty.Hard: return(percentMedium);
            case Difficulty.Insane: return(percentHard);
            default:
				Debug.LogWarning("SymbolDifficulty doesn't recognize current difficulty!");
				return(1f);
        }
    }
}
