/*
 * Adds achievement points for one stat on each bust, but only for stats on a fixed list that Awake
 * checks once.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Cheevo stat")]
[RequireComponent(typeof(BustHandler))]
public class BountyCheevoStat : Bounty
{
	[SerializeField]
	private CheevoType stat;
	[SerializeField]
	private int points = 1;
	#region Methods
	
	public override void DoBounty (KovoCollision inKovo, BustType inBustType)
	{
		CheevoManager.AddPoints(stat, points);
	}

	/// <summary>
	/// Nine stat types are allowed; any other value sets points to 0 and logs an error, so the
	/// bounty stays attached but adds nothing.
	/// </summary>
	private void Awake()
	{
		// validation for which types are allowed to be used vs. which could have unintended consequences
		if (stat == CheevoType.Alphas ||
			stat == CheevoType.ForceJumps ||
			stat == CheevoType.Stalactites ||
			stat == CheevoType.GravFlips ||
			stat == CheevoType.SuperScorbs ||
			stat == CheevoType.Accelerators ||
			stat == CheevoType.Nukes ||
			stat == CheevoType.Dynamites ||
			stat == CheevoType.Ultras)
		{
			// OK!
			return;
		}
		else
		{
			// NOT OK!
			points = 0;
			// The log names the object and the rejected stat, and passes this component as the
			// context.
			Debug.LogError(string.Format("BountyCheevoStat on '{0}' with non-whitelisted enum: {1}", name, stat), this);
		}
	}
	
	#endregion
}
