/*
 * On entry, sets the first AudioReverbZone on Kovo or its children to newReverb; nothing restores
 * it on exit.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Zones/ReverbVolumeSwitch")]
[RequireComponent(typeof(ZoneHandler))]
public class ZoneReverbVolumeSwitch : ZoneEffect
{
	public AudioReverbPreset newReverb;
	
	public override bool ZoneEnter(KovoCollision inKovo)
	{
		inKovo.GetComponentInChildren<AudioReverbZone>().reverbPreset = newReverb;
		return false;
	}
}
