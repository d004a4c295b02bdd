/*
 * Password reset form: it validates the single field as either an email or a username and sends it
 * in the matching argument, leaving the other empty. It clears and disables itself while the
 * request runs. On success control returns to the parent; on failure this panel is enabled again.
 */
using UnityEngine;

[RequireComponent(typeof(ColliderToggle))]
public class PasswordRetrieveForm : InputForm
{
	void OnSubmit()
	{
		string value = inputs[0].text;
		
		bool email = InputForm.ValidateEmail(value)==false;
		
		ClearErrors();
		
		bool error = email?CheckEmail(0):CheckUsername(0);
		
		error|=CheckIfAnyEmpty(true);
		
		if (error)
			return;
		
		// Exactly one of the two values is the input; the other is an empty string.
		string username = email?string.Empty:value;
		string emailAdress = email?value:string.Empty;
		
		AccountWait.RetrievePassword( emailAdress, username, response:PasswordResponse );
		
		SetEmpty();
		
		OnDisablePanel();
	}

	void PasswordResponse(object pObject)
	{
		TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
		
		if (response==null)
			return;
		
		if (response.success)
		{	OnEnableParent();
		}
		else
		{	OnEnablePanel();
		}
	}
}
