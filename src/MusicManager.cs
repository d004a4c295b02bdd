using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("JALDANIX/Sound/Music/Music Manager (General)")]
public class MusicManager : MonoBehaviour
{
	public SlaveStem[] slaveStems;
	/// <summary>
	/// Notes: The Master Stem must also play on awake ... should probably change this later. Make sure the MasterStem is the only stem set to play on awake
	/// </summary>
	public MasterStem masterStem;
	public static MusicManager instance;
	private bool isInitialized;
	
	#region stem drops
	/// <summary>
	/// I am ascribing to the ideal that stems that are going to be dropped and re-entering the mix have to be played at the same offset location - these lists store that location as well as the stem info
	/// this is not true anymore; it is not implemented This is a lot of extra memory to take up and it is meant to be a save on performance and memory - however, I have found no way to intuitively play these stems from a synced offset
	/// Also - not only have I seen that it's not necessary for each dropped stem to play at the same time, but it actually would be preferable to me
	/// I do not know a way with the unity API to determine the samples of the offset from within a clip
	/// </summary>
	protected List<Stem> droppedStems = new List<Stem>(8);
	#endregion

	private float lastTime;
	private float currentBeatTime;
	private float beatTime = 1.7142857f; 	//This works for the simple dubstep loop ... Just did some math...

	private Color ambientColor = Color.green;

	private Color colorLow =	new Color (1f, 0f, 0f, 1f);
	private Color colorMedium =	new Color (1f, 1f, 0f, 1f);
	private Color colorHigh =	new Color (0.059f, 0.337f, 0.082f, 1f);

	/// <summary>
	/// Syncs the stems.
	/// </summary>
	protected void SyncStems(){
		// Each call moves every enabled slave to the master's sample position.
		for(int i=0; i <slaveStems.Length; i++)
		{
			if(slaveStems[i].audioEnabled)
			{
				masterStem.SyncThatBitch(slaveStems[i]);
			}
		}
	}
	
	protected virtual void Start(){
		// The singleton pattern ... do the singleton thing. This should get destroyed and reset on every new level... 
		// I shouldn't see any audio disappearing - end of this level audio == beginning of next level audio
		if (instance != this){
			Destroy(instance);
			instance = this;
		}
	}
	
	//This works!
	public void SetVolume(float newVolumeScale){
		for (int i=0;i < slaveStems.Length; i++)
		{
			slaveStems[i].LiveVolumeAdjust(newVolumeScale);
		}
		masterStem.LiveVolumeAdjust(newVolumeScale);
	}
	
	public void DoDrop(){
		foreach(Stem s in slaveStems)
		{
			// Only stems that are playing and flagged bShouldDrop are stopped, and they are
			// remembered for UnDoDrop.
			if(s.isPlaying && s.bShouldDrop)
			{
				droppedStems.Add(s);
				s.Stop();
			}
		}
	}
	
	public void UnDoDrop(){
		// Each dropped stem starts again with a fade up, then the list is emptied.
		foreach(Stem s in droppedStems)
		{
			s.Play();
		}
		droppedStems.Clear();
	}
	
	public void DropForDuration(float seconds){
		DoDrop();
		StartCoroutine(WaitThenUndrop(seconds));
	}
	
	private IEnumerator WaitThenUndrop(float seconds){
		yield return new WaitForSeconds(seconds);
		UnDoDrop();
	}

	protected void LightFXPulse(){
		//Do the pulse for the game
		if (LevelManager.currentLevelType != LevelType.Menu) {
			var currentPercentage = KovoFinder.instance.kovoHealth.percent;
			// Health under 0.5 is red, under 1 is yellow, and full health is dark green.
			if (currentPercentage<.5f) {
				ambientColor = colorLow;
			} else if (currentPercentage<1) {
				ambientColor = colorMedium;
			} else {
				ambientColor = colorHigh;
			}
		}
		float currentTime = masterStem.time;

		//so that if you restart the level, the time won't be below the current cue
		float deltaTime = (currentTime - lastTime);

		// The master time jumps back when the clip loops or restarts. In that case the time since
		// the start is counted instead of a negative step.
		if(currentTime < lastTime)
		{
			deltaTime = currentTime;
		}

		lastTime = currentTime;

		currentBeatTime += deltaTime;
		
		if (currentBeatTime > beatTime)
		{
			currentBeatTime = currentBeatTime - beatTime;
		}
		
		// Over each beat the colour fades from ambient to black, plus a constant quarter of
		// ambient. Halfway through a beat this gives 0.5 + 0.25 = 0.75 of ambient.
		Color lightFXColor = Color.Lerp(ambientColor, Color.black, currentBeatTime/beatTime) + (ambientColor/4f);
		LightFXManager.pulsingHealthColor = lightFXColor;

	}
	
	protected void ResetStems(){
		// Drops are undone first so the loop below settles every stem, including the dropped ones.
		UnDoDrop();
		
		for(int i=0; i<slaveStems.Length; i++){
			if(slaveStems[i].playOnAwake){
				slaveStems[i].Play();
			}
			else{
				slaveStems[i].Stop();
			}
		} 
	}
}
