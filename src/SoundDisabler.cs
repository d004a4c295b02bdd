using System;
using UnityEngine;

/// <summary>
/// A sound disabler.   
/// </summary>
/// <remarks>
/// WARNING:  it is critical for developers to ensure that on the unity
/// object an AudioSource Component and sound disabler are present, or the streaming music will
/// gradually and somewhat noticeably get louder throughout the level!
/// </remarks>
[AddComponentMenu("JALDANIX/Sound/Sound Disabler")]
public class SoundDisabler : MonoBehaviour 
{
	protected bool bLogUpdate;	//LOL.. note that you'll lose focus and then bLogUpdate will say Update was called constantly longfter the isplaying
	protected bool bGameIsFocused = true;

	protected virtual void Update() 
	{
		// Nothing is switched off while the application is out of focus.
		if(!audio.isPlaying && bGameIsFocused) {
			audio.enabled = false;
			enabled = false;
		}
		
		if(bLogUpdate)
			Debug.Log("SoundDisabler tick");
	}

	void OnApplicationFocus(bool bNewFocusState){
		bGameIsFocused = bNewFocusState;
	}

	/// <summary>
	/// If this component is disabled while its sound still plays, outside a level load it turns
	/// itself back on and logs every tick until the sound ends.
	/// </summary>
	void OnDisable()
	{
		if(audio.isPlaying){
			Debug.LogWarning("Whoa whoa whoa. you disabled the sound disabler before it disabled the sound : " + audio.clip + ". Now that sound will wander the streets, hungry, updating...forever. It'll probablly decend into drug abuse and prostitution. I hope you are happy.");
	
			if (!Application.isLoadingLevel) {
				enabled = true;
				gameObject.active = true;			//Obsolete use the new one
				bLogUpdate = true;
			}
		}
	}
}
