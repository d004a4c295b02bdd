/*
 * Plays the clip once through Kovo's one-shot audio source on each entry.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Zones/Sound")]
[RequireComponent(typeof(ZoneHandler))]
public class ZoneSound : ZoneEffect
{
	public AudioClip clip;
	
	public override bool ZoneEnter(KovoCollision inKovo)
	{
		inKovo.kovoFeedbackManager.OneShotAudioSource.PlayOneShot(clip);
		return false;
	}
}
