/*
 * Damages Kovo when a bust fails and slows Kovo after the hit in some cases.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Penalties/Damage")]
[RequireComponent(typeof(BustHandler))]
public class PenaltyDamage : Penalty
{
	[SerializeField]
	private DamageSubType damageSubType;
	[SerializeField]
	private bool ignoreFlashing;
	[SerializeField]
	private float amount = 50;
	[SerializeField]
	private DamageType damageType = DamageType.Indestructible;

	public override void DoPenalty(KovoCollision inKovo)
	{
		// Kovo's health is read before the hit for the comparison below.
		float before = inKovo.kovoHealth.current;
		
		float damageTaken = inKovo.kovoHealth.TakeDamage(amount, damageType, damageSubType, ignoreFlashing);
		
		// Example: health 100 before the hit and a returned value of 50 slow Kovo down, but only
		// while Kovo is still alive.
		if (damageTaken < before && inKovo.kovoHealth.isAlive)
			inKovo.kovoRush.CollisionSlowdown();
	}
}
