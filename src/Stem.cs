using UnityEngine;

/// <summary>
/// A stem.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public abstract class Stem : MonoBehaviour
{
	private float _volumeScale;
	protected float originalVolume;

	protected bool shouldFadeUp;
	protected bool shouldFadeDown;
	public bool bShouldDrop;

	public bool playOnAwake;
	
	public float maxVolume
	{ get; protected set; }

	public float volumeScale{
		get{
			return _volumeScale;
		}
		set{
			_volumeScale = value;
		}
	}

	public bool isPlaying{
		get{return audio.isPlaying;}
	}
	
	public abstract void Play();
	public abstract void Stop();
	public abstract void StopAtPhraseEnd();

	/// <summary>
	/// Fades the down.
	/// </summary>
	/// <remarks>
	/// 15 May 2014 - method signature changed from protected to abstract protected 
	/// </remarks>
	protected abstract void FadeDown(float fadeScale);

	protected virtual void Awake(){
		// The listener volume is ignored; the music setting comes in through volumeScale instead.
		audio.ignoreListenerVolume = true;

		// A muted profile gets scale 0, so maxVolume is 0.
		if (Profile.globals.muted){
			volumeScale = 0;
		}
		else{
			volumeScale = Profile.globals.musicVolume;
		}
		// maxVolume is the inspector volume times the scale, e.g. 0.8 at music volume 0.5 gives
		// 0.4.
		originalVolume = audio.volume; 	//Will be between 0 and 1 since set in the inspector
		maxVolume = originalVolume * volumeScale;

		if(playOnAwake){
			audio.volume = maxVolume;
			audio.Play();
		}
	}

	protected void Update(){
		if(shouldFadeUp)
		{
			FadeUp();
		}

		if(shouldFadeDown)
		{
			FadeDown();
		}
	}

	/// <summary>
	/// Changes the stem's volume 100% live.
	/// </summary>
	/// <param name="newVolume">New volume.</param>
	public virtual void LiveVolumeAdjust(float newVolume){
		volumeScale = newVolume;

		maxVolume = volumeScale * originalVolume;
		// A stopped source keeps its current volume; the next fade uses the new maxVolume.
		if (isPlaying){
			audio.volume = maxVolume;
		}
	}

	public void SetTimeSamples(int newSamplePosition){
		audio.timeSamples = newSamplePosition;
	}

	protected void FadeUp(){
		if(audio.volume < maxVolume){

			// Volume rises by volumeScale per second. At scale 0.5, reaching a target of 0.4 takes
			// about 0.8 seconds.
			audio.volume += Time.deltaTime * volumeScale;
		}
		else{
			shouldFadeUp = false;
		}
	}

	/// <summary>
	/// Fades the down.
	/// </summary>
	/// <remarks>
	/// method signature changed from private and void to protected and virtual
	/// </remarks>
	protected virtual void FadeDown(){
		// The default fade speed is 0.7 per second before SlaveStem applies volumeScale.
		FadeDown(.7f);
	}
}
