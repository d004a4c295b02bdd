/*
 * Acts as the stem the slaves follow: SyncThatBitch copies its sample position onto a slave. It
 * tracks stopping in bStopped, and its fade-out ends by disabling this component, leaving the clip
 * running silent.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Sound/Music/Master Stem")]
public class MasterStem : Stem
{
	public bool bStopped;

	public int totalSamples{
		get{return audio.clip.samples;}
	}

	public float time{
		get{return audio.time;}
	}

	/// <summary>
	/// Syncs the that bitch.
	/// </summary>
	/// <param name="slave">Slave.</param>
	public void SyncThatBitch(Stem slave){
		slave.SetTimeSamples(audio.timeSamples);
	}
	
	public override void Play()
	{

		// When it is already playing, for example mid-fade or silenced, restoring full volume is
		// enough, because calling Play again would restart the clip.
		if(isPlaying)
		{
			audio.volume = maxVolume;
		}
		else{

			audio.Play();
		}

		shouldFadeDown = false;
		bStopped = false;
	}
	
	public override void Stop()
	{
		enabled = true;
		shouldFadeDown = true;
		audio.volume = maxVolume;
		bStopped = true;
	}

	public override void StopAtPhraseEnd()
	{
		Stop();
		Debug.Log("MasterStem.StopAtPhraseEnd not implemented");
	}

	protected override void FadeDown(float fadeScale)
	{
		if(audio.volume > 0f)
		{
			audio.volume = audio.volume - (Time.deltaTime * fadeScale);
		}
		else{
			shouldFadeDown = false;
			enabled = false;
		}	
	}

	/// <summary>
	/// Changes the stem's volume 100% live.
	/// </summary>
	/// <param name="newVolume">New volume.</param>
	public override void LiveVolumeAdjust(float newVolume)
	{
		volumeScale = newVolume;
		
		maxVolume = volumeScale * originalVolume;
		// A stopped master keeps whatever volume its fade left, so a volume change does not make
		// it audible again.
		if(!bStopped)
		{
			audio.volume = maxVolume;
		}
	}
}
