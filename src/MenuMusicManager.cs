/*
 * Drives the main-menu music from menu states. ChangeMusicStates maps each state to stems to
 * start, stop or turn down. RADIO stands for the master stem, and every other STEM value indexes
 * slaveStems. Update realigns the enabled slaves to the master every frame.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Sound/Music/Music Manager (MainMenu)")]
public class MenuMusicManager : MusicManager
{
	/// <summary>
	/// Order must match the slaveStems array, because every value except RADIO is used as an index
	/// into it.
	/// </summary>
	public enum STEM {HIGHHAT, WUBS, GUITAR, BEAT, SATELITTE, RADIO};
	public enum MenuMusicState  {PREWUB, WUBOVERHEAD, FLAMINGOCRUSH, STASIS, RUNOFF, STAGESELECTPANEL, KOVOSTAND, CREDITS};
	private MenuMusicState currentMenuMusicState;

	[HideInInspector]
	public bool bSkipped;

	void Awake()
	{
		if (masterStem == null){
			Debug.LogWarning("Make sure the master stem is attached to the radio and that it is assigned in the music manager");
		}
		else
		{
			masterStem.LiveVolumeAdjust(Profile.globals.musicVolume);
		}

		//hack arrogance - workaround to prevent inappropriately time music being heard
		GameObject.Find("Credits Panel").audio.mute = true;
	}

	void Update()
	{
		SyncStems();
	}

	/// <summary>
	/// Casts by declaration order, so 3 becomes STASIS.
	/// </summary>
	public void ChangeMusicStates(int newMenuMusicState){ ChangeMusicStates((MenuMusicState)newMenuMusicState); }

	public void ChangeMusicStates(MenuMusicState newMenuMusicState)
	{
		switch(newMenuMusicState)
		{
			case MenuMusicState.PREWUB:
				RemoveStem(MenuMusicManager.STEM.HIGHHAT);
				RemoveStem(MenuMusicManager.STEM.WUBS);
				RemoveStem(MenuMusicManager.STEM.GUITAR);
				RemoveStem(MenuMusicManager.STEM.BEAT);
				RemoveStem(MenuMusicManager.STEM.SATELITTE);
				AddStem(MenuMusicManager.STEM.RADIO);
				break;
				
			case MenuMusicState.WUBOVERHEAD:
				
				// A set bSkipped leaves all stems alone and keeps the stored state, since
				// newMenuMusicState is reset to it before the final assignment. The flag is then
				// cleared, so the next WUBOVERHEAD acts normally.
				if(bSkipped){
					//    you just hit an intro button
					//	  don't let anything happen on the UI;
					//    make sure you can start the game, when you are done
					newMenuMusicState = currentMenuMusicState;
					bSkipped = false;
				}
				else{
				
					RemoveStem(MenuMusicManager.STEM.HIGHHAT);
					RemoveStem(MenuMusicManager.STEM.WUBS);
					RemoveStem(MenuMusicManager.STEM.GUITAR);
					RemoveStem(MenuMusicManager.STEM.BEAT);
					AddStem(MenuMusicManager.STEM.SATELITTE);
					AddStem(MenuMusicManager.STEM.RADIO);
				}
				
				break;
				
			case MenuMusicState.FLAMINGOCRUSH:
				RemoveStem(MenuMusicManager.STEM.RADIO);
				break;
				
			case MenuMusicState.KOVOSTAND:
				AddStem(MenuMusicManager.STEM.GUITAR);
				break;
				
			case MenuMusicState.STASIS:
				RemoveStem(MenuMusicManager.STEM.HIGHHAT);
				RemoveStem(MenuMusicManager.STEM.WUBS);
				AddStem(MenuMusicManager.STEM.GUITAR);
				AddStem(MenuMusicManager.STEM.BEAT);
				AddStem(MenuMusicManager.STEM.SATELITTE);
				// Passes 82% of the current maxVolume as the new volume scale, which
				// LiveVolumeAdjust multiplies by originalVolume again. With originalVolume 0.5 and
				// scale 1, the max of 0.5 gives a scale of 0.41 and a new max of 0.205.
				FadeStem(MenuMusicManager.STEM.SATELITTE, slaveStems[(int)MenuMusicManager.STEM.SATELITTE].maxVolume * 0.82f);
				RemoveStem(MenuMusicManager.STEM.RADIO);
				break;
				
			case MenuMusicState.RUNOFF:
				break;
				
			case MenuMusicState.STAGESELECTPANEL:
				AddStem(MenuMusicManager.STEM.WUBS);
				break;
				
			case MenuMusicState.CREDITS:
				AddStem(MenuMusicManager.STEM.HIGHHAT);
				AddStem(MenuMusicManager.STEM.WUBS);
				RemoveStem(MenuMusicManager.STEM.SATELITTE);
				break;
				
			default:
				Debug.Log("MenuMusicState not recognized");
				break;
		}
		
		// Runs after every case, including the default, so an unrecognised value still becomes the
		// current state.
		currentMenuMusicState = newMenuMusicState;
	}

	private void AddStem(STEM stemToAdd)
	{
		// The master is checked through bStopped rather than isPlaying, because a stopped master
		// fades out and disables itself while its clip keeps playing.
		if(stemToAdd==STEM.RADIO){
			if(masterStem.bStopped){
				masterStem.Play();
			}
		}
		else if(!slaveStems[(int)stemToAdd].isPlaying){
			slaveStems[(int)stemToAdd].Play();
		}
	}
	
	private void RemoveStem(STEM stemToRemove)
	{
		if(stemToRemove==STEM.RADIO){
			if(!masterStem.bStopped){
				masterStem.Stop();
			}
		}
		else if(slaveStems[(int)stemToRemove].isPlaying){
			slaveStems[(int)stemToRemove].Stop();
		}
	}

	private void FadeStem(STEM stemToFade, float downTo)
	{
		if(stemToFade==STEM.RADIO){
			masterStem.LiveVolumeAdjust(downTo);
		}
		else{
			slaveStems[(int)stemToFade].LiveVolumeAdjust(downTo);
		}
	}
}
