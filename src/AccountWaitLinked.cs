/*
 * Wait-panel label that shows localized text for each account state. Request, success and Timeout
 * states each map to a fixed text key; every other state shows the collected error text.
 */
using UnityEngine;

public class AccountWaitLinked : LinkedWait<AccountState,AccountWaitLinked>
{
	[SerializeField] UILabel label;
	
	protected override void ChangeState()
	{
		switch (state)
		{
		case AccountState.Timeout:
			label.text = Localizer.GiveText("UI_MAINMENU_WAIT_TIMEOUT");
			break;
			
		case AccountState.LoginRequest:
			label.text = Localizer.GiveText("UI_ACCOUNT_WAIT_LOGINRETRIEVE");
			break;
			
		case AccountState.LoginSuccess:
			label.text = Localizer.GiveText("UI_ACCOUNT_WAIT_LOGINSUCCESSFUL");
			break;
			
		case AccountState.LogoutRequest:
			label.text = Localizer.GiveText("UI_ACCOUNT_WAIT_LOGOUTRETRIEVE");
			break;
			
		case AccountState.LogoutSuccess:
			label.text = Localizer.GiveText("UI_ACCOUNT_WAIT_LOGOUTSUCCESSFUL");
			break;
			
		case AccountState.UpdateRequest:
			label.text = Localizer.GiveText("UI_ACCOUNT_WAIT_UPDATERETRIEVE");
			break;
			
		case AccountState.UpdateSuccess:
			label.text = Localizer.GiveText("UI_ACCOUNT_WAIT_UPDATESUCCESSFUL");
			break;
			
		case AccountState.PasswordRequest:
			label.text = Localizer.GiveText("UI_ACCOUNT_WAIT_PASSSWORDRETRIEVE");
			break;
			
		case AccountState.PasswordSuccess:
			label.text = Localizer.GiveText("UI_ACCOUNT_WAIT_PASSWORDSUCCESSFUL");
			break;
			
		// Failure and Interrupt states have no case of their own, so they show GetErrors.
		// AccountWait sets the error keys just before it activates a failure key.
		default:
			label.text = GetErrors();
			break;
		}
	}
}
