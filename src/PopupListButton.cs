/*
 * Passes clicks on to the assigned UIPopupList through a SendMessageToTargets added in Awake, and
 * passes deselection on as OnSelect(false). popupList must be assigned before Awake runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupListButton : MonoBehaviour {
	#region private
	[SerializeField]
	UIPopupList popupList;
	SendMessageToTargets messageScript;
	#endregion

	#region MonoBehaviour
	void Awake() {
		messageScript = gameObject.AddComponent<SendMessageToTargets>();
		messageScript.targetObjects = new List<GameObject>();
		messageScript.targetObjects.Add(popupList.gameObject);
	}

	void OnSelect(bool pIsSelected) {
		if (!pIsSelected)
			popupList.OnSelect(false);
	}

	void OnClick() {
		messageScript.messageName = "OnClick";
		messageScript.Send();
	}
	#endregion
}
