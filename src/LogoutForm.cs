/*
 * Logout confirmation: it starts AccountWait.Logout and disables itself. On success it resets the
 * Facebook widgets and interrupts the social, challenge and leaderboard waits. When the wait ends,
 * it re-enables and deactivates the parent dialog.
 */
using UnityEngine;

public class LogoutForm : DialogPanelWithFadeout
{
	void OnSubmit()
	{
		AccountWait.Logout( response:LogoutResponse, end:LogoutEnd );
		
		OnDisablePanel();
	}
	
	void LogoutResponse(object pObject)
	{
		TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
		
		if (response==null)
			return;
		
		if (response.success)
		{
			SocialNetworkWidget<FacebookWidget>.ChangeStates(false);
			
			SocialWait.Interrupt();
			ChallengeWait.Interrupt();
			LeaderboardWait.Interrupt();
		}
	}
	
	/// <summary>
	/// Runs as the wait's end delegate, which AccountWait passes to Activate.
	/// </summary>
	void LogoutEnd()
	{
		OnEnableParent();
		
		parent.OnDeactivate();
	}
}
