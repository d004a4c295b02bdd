/*
 * While the UIInput is selected, holding Ctrl and V replaces its whole text with the clipboard on
 * every frame the keys stay down.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class PasteableUIInput : MonoBehaviour {

	UIInput input;

	void Awake() {
		input = this.gameObject.GetComponent<UIInput>();
	}

	void Update () {
		if (input.selected) {
			bool ctrl = Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl);
			bool v = Input.GetKey (KeyCode.V);
			if (v && ctrl) {
				input.text = ClipboardHelper.clipBoard;
			}
		}
	}
}
