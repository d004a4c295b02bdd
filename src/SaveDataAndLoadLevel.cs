/*
 * OnSaveAndLoad loads the given scene through LevelManager, passing false as the second argument;
 * subclasses supply the scene name.
 */
using UnityEngine;

public class SaveDataAndLoadLevel : MonoBehaviour {
	//==============================
	// Public Methods
	//==============================

	protected void OnSaveAndLoad(string pSceneName) {
		LevelManager.GotoLevel(pSceneName, false);
	}
}
