/*
 * Serial-key entry dialog. A player with no account, or a guest account, is sent to the
 * account-creation form with the typed key carried over. Anyone else submits the key through
 * PurchaseWait.
 */
using UnityEngine;

public class PurchaseForm : DialogPanelWithFadeout
{
	[SerializeField] UIInput serialKey;
	[SerializeField] CreateAccountForm createAccountForm;
	
	void OnSubmit()
	{
		string username = Profile.current.thePlayer.username;
		
		// A guest is detected by that substring in the username.
		if (string.IsNullOrEmpty(username) || username.Contains("JaldaNixGuest"))
		{
			OnDeactivate();
			createAccountForm.OnActivate();
			createAccountForm.serialKey.text = serialKey.text;
		}
		else
		{
			OnDisablePanel();
			PurchaseWait.SubmitSerial(serialKey.text, null, SubmitEnd);
		}
		
		// Clearing the key last lets it be copied into the account form first.
		serialKey.text = string.Empty;
	}
	
	void SubmitEnd()
	{
		OnEnableParent();
	}
}
