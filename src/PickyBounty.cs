/*
 * A bounty that fires only for one chosen bust type.
 */
using UnityEngine;

public abstract class PickyBounty : Bounty
{
	[SerializeField]
	protected BustType bustType = BustType.Kovo;
	
	public override bool FireBountyFor(BustType inBustType)
	{
		// Example: a filter of Kovo fires on Kovo busts only, while Default fires for every type.
		return bustType == inBustType || bustType == BustType.Default;
	}
}
