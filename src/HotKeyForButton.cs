using UnityEngine;

/// <summary>
/// Sends messages when buttons are pressed.
/// For now, assumes that it is sending messages to UIButtonMessage scripts. 99% sure that will be the most common thing anyways.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class HotKeyForButton : SendMessageOnKeyDown {
	/// <summary>
	/// Targets its own object with OnClick, so the key press acts like clicking this button.
	/// </summary>
	void Awake() {
		targetObjects.Add(gameObject);
		messageName = "OnClick";
	}

	/// <summary>
	/// Skips key checks while the collider is off or the object is inactive.
	/// </summary>
	protected override void Update() {
		if(collider.enabled && gameObject.active) {
			base.Update();
		}
	}
}
