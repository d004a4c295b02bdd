/*
 * Plays this object's audio source whenever PlaySound is called on it.
 */
using UnityEngine;

public class PlaySoundOnAnimate : MonoBehaviour {
	void PlaySound() {
		audio.Play();
	}
}
