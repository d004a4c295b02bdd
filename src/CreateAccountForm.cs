using UnityEngine;

[RequireComponent (typeof (ColliderToggle))]
public class CreateAccountForm : InputForm 
{
	// Member Variables
	
	// Editor
	[SerializeField]
	private UIInput mSerialKey;
	[SerializeField]
	private bool emailMatch;
	
	// - - - 
	

	// Member Methods
	
	public UIInput serialKey { get { return mSerialKey; } }
	
	// Editor	
	private void OnSubmit()
	{
		ClearErrors ();
		
		// I have to do this because C# does not evaluate functions given a boolean does not require it...
		bool anyErrors = CheckUsername(0);
		anyErrors |= CheckEmail(1);
		if (emailMatch)
			anyErrors |= CheckMatch(1, 2, "UI_MAINMENU_NOEMAIL");
		// Each check returns true when there is a problem.
		anyErrors |= CheckPassword(3);
		anyErrors |= CheckMatch(3, 4, "UI_MAINMENU_NOPASSWORD");
		anyErrors |= CheckIfAnyEmpty(true);
		if (anyErrors)
			return;
		
		AccountWait.CreateUser(inputs[0].text, inputs[1].text, inputs[3].text, CreateResponse);
		// Fields are cleared and the panel closed before the server answers.
		SetEmpty();
		OnDisablePanel();
	}
	
	private void CreateResponse(object pObject)
	{
		TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
		if (null == response)
		{
			return;
		}
		
		// First make a call to get the authentication token before trying to do anything.
		if (response.success)
			SocialWait.GetTokens(null, null);
			
		if (response.success)
		{
			// if the player entered a Serial, then we submit it
			if (mSerialKey != null && IsPurchasable(mSerialKey.text))
			{
				PurchaseWait.SubmitSerial(mSerialKey.text);
				mSerialKey.text = string.Empty;
				SendMessage("OnSend", "ResponseSuccess", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				PurchaseWait.Reserve(LORDATIXPurchasing.Codetype.SKU.BNRFULL, ReserveResponse);
			}
		}
		else
		{
			SendMessage("OnSend", "ResponseFailure", SendMessageOptions.DontRequireReceiver);
		}
		
		// Response is sent after success or failure so listeners can react to either.
		SendMessage("OnSend", "Response", SendMessageOptions.DontRequireReceiver);
	}
	
	private void ReserveResponse(object pObject)
	{
		TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
		if (null == response)
		{
			return;
		}
		
		if (response.success)
		{
			SendMessage("OnSend", "ResponseSuccess", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			SendMessage("OnSend", "ResponseFailure", SendMessageOptions.DontRequireReceiver);
		}
		
		SendMessage("OnSend", "Response", SendMessageOptions.DontRequireReceiver);
	}
}
