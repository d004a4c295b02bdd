using UnityEngine;

/// <summary>
/// Wraps the AudioSource on its object and adds a fade-out: StartFadeOut lowers the volume to zero
/// over the given time, then stops the sound and puts the volume back. Play and Stop end a running
/// fade and put the volume back first.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SuperAudioSource : MonoBehaviour
{
	/// <summary>
	/// Fade length used by StartFadeOut without a time, in seconds.
	/// </summary>
	[SerializeField]
	float fadeOutTime = 1f;

	bool mFading;
	float mFadeTime;
	float mFadeElapsed;
	float mFadeFrom;
	/// <summary>
	/// The volume before the fade, put back when it ends.
	/// </summary>
	float mVolume;

	public AudioClip clip
	{
		get { return audio.clip; }
		set { audio.clip = value; }
	}

	public float pan
	{
		get { return audio.pan; }
		set { audio.pan = value; }
	}

	public bool isPlaying
	{
		get { return audio.isPlaying; }
	}

	public void Play()
	{
		EndFade();
		audio.Play();
	}

	public void Stop()
	{
		EndFade();
		audio.Stop();
	}

	public void StartFadeOut()
	{
		StartFadeOut(fadeOutTime);
	}

	/// <summary>
	/// A new fade during a running one goes on from the volume reached, over the new time, and
	/// still puts back the volume from before the first.
	/// </summary>
	public void StartFadeOut(float pTime)
	{
		if (!mFading)
		{
			mVolume = audio.volume;
		}

		mFadeFrom = audio.volume;
		mFading = true;
		mFadeTime = pTime;
		mFadeElapsed = 0f;
	}

	/// <summary>
	/// Scaled time, so a paused game holds the fade.
	/// </summary>
	void Update()
	{
		if (!mFading)
		{
			return;
		}

		mFadeElapsed += Time.deltaTime;

		if (mFadeElapsed < mFadeTime)
		{
			audio.volume = mFadeFrom * (1f - mFadeElapsed / mFadeTime);
		}
		else
		{
			Stop();
		}
	}

	void EndFade()
	{
		if (mFading)
		{
			mFading = false;
			audio.volume = mVolume;
		}
	}
}
