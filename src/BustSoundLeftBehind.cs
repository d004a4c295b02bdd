/*
 * Plays one clip on the attached AudioSource with a chosen rolloff radius and Doppler level, then
 * destroys its own GameObject once playback has stopped.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

[RequireComponent(typeof(AudioSource))]
public class BustSoundLeftBehind : MonoBehaviour {
	public void PlayClip(AudioClip inClip, float inRadius = 2.0f, float inDoppler = 3.0f) {
		audio.clip = inClip;
		audio.dopplerLevel = inDoppler;
		audio.minDistance = inRadius;
		audio.priority = 129;
		audio.Play();
	}
	
	void Awake() {
		audio.playOnAwake = false;
	}
	
	void Update(){
		if (!audio.isPlaying) {
			DestroyObject(gameObject);
		}
	}
}
