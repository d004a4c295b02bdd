/*
 * Sets Kovo's footstep material to one value on entry and to a second value on exit. The
 * KovoAnimationTriggeredFX must sit on the same object as the KovoCollision, or GetComponent
 * returns null.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Zones/Footstep Switch")]
[RequireComponent(typeof(ZoneHandler))]
public class ZoneFootstepSoundSwitch : ZoneEffect
{
	public KovoAnimationTriggeredFX.FOOTSTEPMATERIAL enterFootstepMaterial;
    public KovoAnimationTriggeredFX.FOOTSTEPMATERIAL exitFootstepMaterial;
	
	public override bool ZoneEnter(KovoCollision inKovo)
	{
		inKovo.GetComponent<KovoAnimationTriggeredFX>().SetFootstepMaterial(enterFootstepMaterial);
		return false;
	}
	
	public override void ZoneExit(KovoCollision inKovo)
	{
		inKovo.GetComponent<KovoAnimationTriggeredFX>().SetFootstepMaterial(exitFootstepMaterial);
	}
}
