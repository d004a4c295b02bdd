/*
 * Applies amount damage, with the set type, subtype and flashing flag, either on entry or on exit
 * as hook selects. Any other hook value deals none.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Zones/Damage")]
[RequireComponent(typeof(ZoneHandler))]
public class ZoneDamage : ZoneEffect
{
	/// <summary>
	/// Chooses whether damage lands when Kovo enters or when it leaves.
	/// </summary>
	[SerializeField] ZoneEffectTime hook;
	[SerializeField] DamageType type;
	[SerializeField] bool ignoreFlashing;
	[SerializeField] DamageSubType subType = DamageSubType.None;
	[SerializeField] float amount = 1000f;
	
	public override bool ZoneEnter(KovoCollision inKovo)
	{
		if(hook == ZoneEffectTime.OnEnter)
		{
			inKovo.kovoHealth.TakeDamage(amount, type, subType, ignoreFlashing);
		}
		return false;
	}
	
	public override void ZoneExit(KovoCollision inKovo)
	{
		if(hook == ZoneEffectTime.OnExit)
		{
			inKovo.kovoHealth.TakeDamage(amount, type, subType, ignoreFlashing);
		}
	}
}
