using UnityEngine;

/// <summary>
/// Zone pitch shifting repeat.
/// </summary>
[AddComponentMenu("JALDANIX/Interactives/Zones/PitchShiftingRepeat")]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(ZoneHandler))]
[RequireComponent(typeof(SoundDisabler))]
public class ZonePitchShiftingRepeat : ZoneEffect
{
	[SerializeField] SoundDisabler mySoundDisabler;
	[SerializeField] float pitchShiftAmount = 0.07f;
	
    /// <summary>
    /// Re-enables the source and this component, then starts playback. Returning true asks for
    /// ZoneStay.
    /// </summary>
    public override bool ZoneEnter(KovoCollision inKovo)
	{
        audio.enabled = true;
        enabled = true;
		
		audio.Play();

		return true;
	}
    
    public override void ZoneStay(KovoCollision inKovo)
	{   
		// Pitch rises by pitchShiftAmount every frame spent inside the zone.
		audio.pitch += pitchShiftAmount;
    }
    
    public override void ZoneExit(KovoCollision inKovo)
	{
        //Returns the pitch to the default value after zoneEffectVoice loop has completed
        audio.loop = false;
		
        // SoundDisabler takes over after exit.
        mySoundDisabler.enabled = true;
    }
}
