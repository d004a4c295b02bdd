/*
 * On each entry, flashes colorToFlash with the given light release time, and returns false so no
 * ZoneStay calls follow.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Zones/AlienFX")]
[RequireComponent(typeof(ZoneHandler))]
public class ZoneAlienFX : ZoneEffect
{
	public Color colorToFlash;
	public float myLightRelease = 0.05f;
	
	public override bool ZoneEnter(KovoCollision inKovo)
	{
		LightFXManager.Flash(colorToFlash,myLightRelease);
		return false;
	}
}
