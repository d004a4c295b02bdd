/*
 * Plays a pooled particle effect at Kovo on entry or on exit, as hook selects. The effect uses
 * Kovo's position and rotation, with a velocity of its current speed along world forward.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Zones/Particles")]
[RequireComponent(typeof(ZoneHandler))]
public class ZoneParticles : ZoneEffect
{
	[SerializeField] int poolID;
	[SerializeField] ZoneEffectTime hook;
	
	public override bool ZoneEnter(KovoCollision inKovo)
	{
		if(hook == ZoneEffectTime.OnEnter)
		{
			PlayParticle(inKovo, poolID);
		}
		return false;
	}
	
	public override void ZoneExit(KovoCollision inKovo)
	{
		if(hook == ZoneEffectTime.OnExit)
		{
			PlayParticle(inKovo, poolID);
		}
	}
	
	
	void PlayParticle(KovoCollision inKovo, int inPoolID)
	{
		KovoFinder.instance.particleRoot.PlayParticle(inPoolID, inKovo.transform.position,
			inKovo.kovoRush.actualSpeed * Vector3.forward, inKovo.transform.rotation);
	}
}
