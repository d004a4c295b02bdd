using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This music manager is INTENDED TO BE LOADED INTO THE LEVEL THAT IS CALLED UPON QUEST START
/// Pseudocode: QuestManager started WITH questMusicManager
/// questMusicMamnager Scans all quests currently in quest manager
/// It a maps the quest to a stem that it will play for the duration of the quest
/// It needs to put everything back into place at the wind down phase of meteor strings
/// If you exit the quest early, that needs to be dealt with as well
/// I am not yet sure if it is best if this guy keeps these objects around.
/// </summary>

public class QuestMusicManager : MusicManager 
{
	/// <summary>
	/// Each quest type owns one slave stem. slaveStems needs at least five entries, in the order
	/// Bust, Collect, Dodge, Jump, Timed.
	/// </summary>
	private Dictionary<Quest.Type, Stem> stemMap = new Dictionary<Quest.Type, Stem>();

	private void Awake()
	{
		stemMap.Add(Quest.Type.Bust, slaveStems[0]);
		stemMap.Add(Quest.Type.Collect, slaveStems[1]);
		stemMap.Add(Quest.Type.Dodge, slaveStems[2]);
		stemMap.Add(Quest.Type.Jump, slaveStems[3]);
		stemMap.Add(Quest.Type.Timed, slaveStems[4]);
	}
	
	/// <summary>
	/// A quest type that is not in stemMap throws KeyNotFoundException here and in the methods
	/// below.
	/// </summary>
	public void DoQuestStartMusic(Quest myQuest)
	{
		Debug.Log("Quest start music");
		stemMap[myQuest.type].Play();
	}
	
	public void RemoveQuest(Quest myQuest)
	{
		stemMap[myQuest.type].Stop();
	}

	
	public void DoQuestEndMusic(Quest myQuest)
	//The quest could be failed or completed - makes no difference code wise... I am willing to give this method 2 purposes
	{
		if(myQuest.isSuccessful)
		{
			Debug.Log("Quest success music");
		}
		else
		{
			Debug.Log("Quest not succesful music");
		}

		//For now both end the same way.  Note: in slave stem, on disable and on pause make sure the stems align
		stemMap[myQuest.type].Stop();
	}
}
