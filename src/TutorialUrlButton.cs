/*
 * On click, opens a help page whose path depends on the current mode, using mactuts4 for menus and
 * unlisted modes. When disabled, it restores normal time scale unless any PauseMenu in the scene
 * reports itself paused.
 */
using UnityEngine;

public class TutorialUrlButton : MonoBehaviour {

	protected void OnClick()
	{
		string baseURL="http://tutorials.example/redirects/";
		string urlPath="mactuts4";
		//help is outside scene, so level manager exists, but menu enum wont matter!
		if (LevelManager.currentLevelType!=LevelType.Menu){
			switch (LevelManager.mode){
			case GameMode.Quest: urlPath="mactuts1";
				break;
			case GameMode.Survival: urlPath="mactuts2";
				break;
			case GameMode.BustAFriend: urlPath="mactuts3";
				break;
			}
		}

		Application.OpenURL (baseURL+urlPath);
	}

	protected void OnDisable()
	{

		bool belongsToPauseMenu=false;
		
		foreach (PauseMenu p in FindSceneObjectsOfType(typeof(PauseMenu)))
		{
			
			belongsToPauseMenu=belongsToPauseMenu || p.paused;
		}

		if (!belongsToPauseMenu){
			Time.timeScale=1;
		}

	}
}
