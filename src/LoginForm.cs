/*
 * Login dialog: it validates the username and password, starts AccountWait.Login, and closes
 * itself at once. The result arrives later in LoginResponse. On success it saves the lazy-login
 * choice, authenticates purchasing and requests social, challenge and leaderboard data. Every
 * outcome is reported to listeners through OnSend messages.
 */
using UnityEngine;

public class LoginForm : InputForm
{
	[SerializeField] UICheckbox lazyLoginCheckbox;
	
	protected override void Awake()
	{
		base.Awake();
		
		lazyLoginCheckbox.isChecked = Profile.current.lazyLogin;
	}
	
	override public void Activate(bool pValue)
	{
		base.Activate(pValue);
		
		// Clears the password field on every activation.
		inputs[1].text = string.Empty;
	}
	
	void OnSubmit()
	{
		ClearErrors();
		
		// Uses |= rather than ||, so every check runs and all field errors are shown together.
		bool error = CheckUsername(0);
		error|=CheckPassword(1);
		
		error|=CheckIfAnyEmpty(true);
		
		if (error)
			return;
		
		AccountWait.Login(inputs[0].text, inputs[1].text, pInvalidatePreviousSession:true, response:LoginResponse);
		
		// Sends Close right after the request starts, without waiting for the response.
		SendMessage( "OnSend", "Close");
	}

	void LoginResponse(object pObject)
	{
		TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
		
		if (response==null)
			return;
		
		if (response.success)
		{	
			SaveLazyLogin();
			PurchaseWait.Authenticate();
			// The three callbacks only forward successes; the other slots are passed null.
			BustAFriendManager.GetAllSocialData(  SocialResponse
												, null
												, ChallengeResponse
												, null
												, LeaderboardResponse
												, null
												);
			SendMessage( "OnSend", "ResponseSuccess", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			SendMessage( "OnSend", "ResponseFailure", SendMessageOptions.DontRequireReceiver);
		}
		
		// Sent after the success or failure message, whichever outcome occurred.
		SendMessage( "OnSend", "Response", SendMessageOptions.DontRequireReceiver);
	}
	
	void SaveLazyLogin()
	{
		Profile.current.lazyLogin = lazyLoginCheckbox.isChecked;
		
		// The global lazy-login profile is only written, never cleared here, so unchecking the box
		// leaves the old name in place.
		if (Profile.current.lazyLogin)
			Profile.globals.lazyLoginProfile = Profile.current.thePlayer.username;
	}

	void SocialResponse(object pObject)
	{
		TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
		
		if (response==null)
			return;
		
		if (response.success)
		{	SelectFriendScreen.Populate();
			SendMessage( "OnSend", "SocialResponseSuccess", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void ChallengeResponse(object pObject)
	{
		TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
		
		if (response==null)
			return;
		
		if (response.success)
		{	SendMessage( "OnSend", "ChallengeResponseSuccess", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void LeaderboardResponse(object pObject)
	{
		TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
		
		if (response==null)
			return;
		
		if (response.success)
		{	SendMessage( "OnSend", "LeaderboardResponseSuccess", SendMessageOptions.DontRequireReceiver);
		}
	}
}
