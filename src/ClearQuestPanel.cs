/*
 * On OnClearQuestData, clears every profile quest and then loads the MainMenu_SA scene.
 */
using UnityEngine;


public class ClearQuestPanel : MonoBehaviour {
	
	void OnClearQuestData()
	{
		Profile.ClearAllQuests();
		LevelManager.GotoLevel("MainMenu_SA", false);
	}

}
