/*
 * Toggles the global mute flag and shows Mute or Unmute to match it.
 */
using UnityEngine;

public class MuteButton: LinkedToggleWidget<MuteButton>
{
	[SerializeField] UILabel label;
	
	protected override void Awake()
	{
		base.Awake();
		ChangeStates(Profile.globals.muted);
	}
	
	void OnClick()
	{
		// Flips the flag first, then pushes the new value to every MuteButton.
		Profile.globals.muted = !Profile.globals.muted;
		ChangeStates(Profile.globals.muted);
	}
	
	protected override void ChangeState()
	{
		label.text = state?Localizer.GiveText("UI_OPTIONS_UNMUTE"):Localizer.GiveText("UI_OPTIONS_MUTE");
	}
}
