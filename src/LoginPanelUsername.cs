/*
 * Adds the username, formatted with a limit of 20, to the label while logged in.
 */
using UnityEngine;

public class LoginPanelUsername : LoginPanel
{
	[SerializeField] UILabel label;
	
	protected override void ChangeState()
	{
		base.ChangeState();
		
		if (gameObject.active && state)
		{
			label.text = Localizer.FormatUsername( Profile.current.thePlayer.username, 20 );
		}
	}
}
