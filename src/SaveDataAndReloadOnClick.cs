/*
 * A click reloads the currently loaded scene through the inherited OnSaveAndLoad.
 */
using UnityEngine;

public class SaveDataAndReloadOnClick : SaveDataAndLoadLevel {
	void OnClick() {
		OnSaveAndLoad(Application.loadedLevelName);
	}
}
