/*
 * Scales this source's volume by the saved music volume and ignores the listener volume.
 */
using UnityEngine;

public class SetToMusicVolume : MonoBehaviour {
	
	private void Awake(){
		audio.ignoreListenerVolume = true;
		audio.volume *= Profile.globals.musicVolume;
	}
}
