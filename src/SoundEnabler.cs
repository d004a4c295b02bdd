using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// A sound enabler. I believe these are put on object prefabs which are spawned with a sound
/// effect attached and which get destroyed along with the attached sound.
/// </summary>
/// <remarks>
/// It is a problem with JUST the
/// infamous "missing AudioListener" message (which due to being red is supposed to be serious,
/// but due to a bug of Unity, being an error and hence red, it means NOTHING) that  floating
/// score labels and Particle Collision sounds are doubled with each victim!
/// </remarks>
[AddComponentMenu("JALDANIX/Sound/Sound Enabler")]
public class SoundEnabler : MonoBehaviour 
{
	/// <summary>
	/// Enables and starts the source, then arms the SoundDisabler so it switches the source off
	/// when playback ends. The object needs both components.
	/// </summary>
	public virtual void EnableSound()
	{
		GetComponent<AudioSource>().enabled = true;
		GetComponent<AudioSource>().Play();
		GetComponent<SoundDisabler>().enabled = true;
	}
}
