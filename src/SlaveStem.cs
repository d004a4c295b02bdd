using UnityEngine;

/// <summary>
/// A slave stem.
/// </summary>
[RequireComponent(typeof(SoundDisabler))]
[AddComponentMenu("JALDANIX/Sound/Music/SlaveStem")]
public class SlaveStem : Stem
{	
	protected SoundDisabler myDisabler;
	
	public bool audioEnabled{ get{ return audio.enabled; }	}

	// Called when the script instance is being loaded.
	protected override void Awake ()
	{
		base.Awake ();
		myDisabler = GetComponent<SoundDisabler>();
	}

	public override void Play()
	{
		// Starts at volume zero and fades up to maxVolume. Looping is turned back on in case
		// StopAtPhraseEnd cleared it.
		audio.enabled = true;
		audio.volume = 0;
		audio.Play();
		enabled = true;
		shouldFadeUp = true;
		shouldFadeDown = false;
		audio.loop = true;
	}
	
	public override void Stop()
	{
		enabled = true;
		shouldFadeDown = true;
		shouldFadeUp = false;
		audio.volume = maxVolume;
		// The disabler switches the AudioSource off once the clip has stopped playing.
		myDisabler.enabled = true;
	}
	
	public override void StopAtPhraseEnd()
	{
		// Lets the clip play to its end instead of fading; the disabler then switches the source
		// off.
		audio.loop = false;
		audio.volume = maxVolume;
		myDisabler.enabled = true;
	}
	
	/// <summary>
	/// Fades the down.
	/// </summary>
	/// <param name="fadeScale">Fade scale.  Normal fade speed is 1  </param>
	protected override void FadeDown(float fadeScale)
	{
		if(audio.volume > 0f)
		{
			// Fade speed scales with the music volume. At scale 0.7 and volumeScale 1, 0.7 of
			// volume is removed per second.
			audio.volume = audio.volume - (Time.deltaTime*fadeScale*volumeScale);
		}
		else{
			shouldFadeDown = false;
			audio.Stop();
			enabled = false;
		}	
	}
}
