/*
 * Starts Bust-a-Friend mode only when logged in, socially linked and with at least one friend;
 * otherwise it asks for login or social linking.
 */
using UnityEngine;

public class BAFModeButton : GameModeButton
{
	[SerializeField]
	private DialogPanel loginDialog;
	[SerializeField]
	private DialogPanel socialDialog;
	
	protected override void OnClick()
	{
		if (enabled)
		{
			if (!LoginWidget.state)
				loginDialog.OnActivate();
			else if (!SocialWidget.IsAnySocialLinked())
				socialDialog.OnActivate();
			else if (BustAFriendManager.instance.friends.Count > 0)
				base.OnClick();
		}
	}
}
