/*
 * Static facade that runs account requests (create user, guest account, login, logout, password
 * reset, info update) through a single wait panel. Each public method first activates the panel
 * with a request key, then starts a TGIAPI coroutine on the singleton. The coroutine's callback is
 * one of the Confirm methods chained before the caller's delegate. That Confirm method activates
 * the matching success or failure key, so the panel's end delegate and the caller's response both
 * follow that outcome. On failure, the error keys are stored in the shared LinkedWait errorCodes
 * so AccountWaitLinked can show them.
 */
using UnityEngine;

public class AccountWait : WaitPanel<AccountWait.Key,AccountState,AccountWaitLinked,AccountWait>
{
	public enum Key
	{
		LoginTimeout,
		LoginSuccess,
		LoginFailure,
		LogoffTimeout,
		LogoffSuccess,
		LogoffFailure,
		UpdateTimeout,
		UpdateSuccess,
		UpdateFailure,
		PasswordTimeout,
		PasswordSuccess,
		PasswordFailure,
	};
	
	/// <summary>
	/// Builds the key-to-state table once per type. Each timeout key lists its request state and
	/// then Timeout. Each result key lists a single state.
	/// </summary>
	static AccountWait()
	{
		interruptState = AccountState.Interrupt;
		
		// Each array's length matches the number of states it goes with: two entries for the
		// request-then-Timeout pairs, one for the single result states.
		float[] tTimeout = new float[] { 10f, 2f };
		float[] tNormal  = new float[] { 1f };
		
		mStates.Add( Key.LoginTimeout, new StateData(tTimeout, AccountState.LoginRequest, AccountState.Timeout) );
		mStates.Add( Key.LoginSuccess, new StateData(tNormal, AccountState.LoginSuccess) );
		mStates.Add( Key.LoginFailure, new StateData(tNormal, AccountState.LoginFailure) );
		
		mStates.Add( Key.LogoffTimeout, new StateData(tTimeout, AccountState.LogoutRequest, AccountState.Timeout) );
		mStates.Add( Key.LogoffSuccess, new StateData(tNormal, AccountState.LogoutSuccess) );
		mStates.Add( Key.LogoffFailure, new StateData(tNormal, AccountState.LogoutFailure) );

		mStates.Add( Key.UpdateTimeout, new StateData(tTimeout, AccountState.UpdateRequest, AccountState.Timeout) );
		mStates.Add( Key.UpdateSuccess, new StateData(tNormal, AccountState.UpdateSuccess) );
		mStates.Add( Key.UpdateFailure, new StateData(tNormal, AccountState.UpdateFailure) );
		
		mStates.Add( Key.PasswordTimeout, new StateData(tTimeout, AccountState.PasswordRequest, AccountState.Timeout) );
		mStates.Add( Key.PasswordSuccess, new StateData(tNormal, AccountState.PasswordSuccess) );
		mStates.Add( Key.PasswordFailure, new StateData(tNormal, AccountState.PasswordFailure) );
	}
	
	public static void CreateUser(string pUsername, string pEmail, string pPassword, LORDATIXResponseDelegate response=null, StateEndDelegate end=null, string pFirstName=null, string pLastName=null, string pCountry=null, string pLanguage=null)
	{
		// Creating a user shares the Update keys, but its callback is ConfirmLogin, so the result
		// shows as LoginSuccess or LoginFailure.
		singleton.Activate(Key.UpdateTimeout, end);
		// Combining the delegates makes ConfirmLogin run before the caller's response. If response
		// is null, the combination is just ConfirmLogin.
		singleton.StartCoroutine( TGIAPI.instance.NewUser(ConfirmLogin+response, pUsername, pEmail, pPassword, pFirstName, pLastName, pCountry, pLanguage) );
	}

	public static void CreateGhost(LORDATIXResponseDelegate response=null, StateEndDelegate end=null)
	{
		singleton.Activate(Key.UpdateTimeout, end);
		singleton.StartCoroutine( TGIAPI.instance.GhostAccount(ConfirmLogin+response) );
	}

	public static void Login(string pUsername, string pPassword, bool pInvalidatePreviousSession, LORDATIXResponseDelegate response, StateEndDelegate end=null)
	{
		singleton.Activate(Key.LoginTimeout, end);
		singleton.StartCoroutine( TGIAPI.instance.PostLogin(ConfirmLogin+response, pUsername, pPassword, pInvalidatePreviousSession, true) );
	}
	
	public static void Logout(LORDATIXResponseDelegate response=null, StateEndDelegate end=null)
	{
		singleton.Activate(Key.LogoffTimeout, end);
		singleton.StartCoroutine( TGIAPI.instance.PostLogoff(ConfirmLogoff+response) );
	}
	
	public static void RetrievePassword(string email, string username, LORDATIXResponseDelegate response=null, StateEndDelegate end=null)
	{
		singleton.Activate(Key.PasswordTimeout, end);
		singleton.StartCoroutine( TGIAPI.instance.PostResetPassword(email, username, ConfirmPassword+response) );
	}
	
	public static void UpdateInfo(string pUsername, string pEmail, string pPassword, LORDATIXResponseDelegate response=null, StateEndDelegate end=null, string pFirstName=null, string pLastName=null, string pCountry=null, string pLanguage=null)
	{
		singleton.Activate(Key.UpdateTimeout, end);
		singleton.StartCoroutine( TGIAPI.instance.UpdateInfo(ConfirmUpdate+response, pUsername, pEmail, pPassword, pFirstName, pLastName, pCountry, pLanguage) );
		// This runs right after the request starts, not when the response arrives.
		LinkedWidget<bool,LoginWidget>.RefreshState();
	}

	/// <summary>
	/// Ignores anything that is not a ResponseObject. On success it sets every LoginWidget to
	/// logged-in before showing LoginSuccess. On failure it stores the error keys before activating
	/// LoginFailure, so the failure text can read them.
	/// </summary>
	static void ConfirmLogin(object pObject)
	{
		TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
		if (response==null)
			return;
		
		if (response.success)
		{	LinkedWidget<bool,LoginWidget>.ChangeStates(true);
			singleton.Activate(Key.LoginSuccess);
		}
		else
		{	LinkedWait<AccountState, AccountWaitLinked>.errorCodes = response.errors.Keys;
			singleton.Activate(Key.LoginFailure);
		}
	}
	
	static void ConfirmLogoff(object pObject)
	{
		TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
		if (response==null)
			return;
		
		if (response.success)
		{	singleton.Activate(Key.LogoffSuccess);
			
			// Logging off also resets the purchase widgets, not only the login widgets.
			LinkedWidget<bool,LoginWidget>.ChangeStates(false);
			LinkedWidget<bool,PurchaseWidget>.ChangeStates(false);
		}
		else
		{	LinkedWait<AccountState, AccountWaitLinked>.errorCodes = response.errors.Keys;
			singleton.Activate(Key.LogoffFailure);
		}
	}

	/// <summary>
	/// Shared success/failure dispatch for requests that change no widget state. It uses the same
	/// null check and error-key order as ConfirmLogin.
	/// </summary>
	static void Confirm(Key pSuccess, Key pFailure, object pObject)
	{
		TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
		if (response==null)
			return;
		
		if (response.success)
		{	singleton.Activate(pSuccess);
		}
		else
		{	LinkedWait<AccountState, AccountWaitLinked>.errorCodes = response.errors.Keys;
			singleton.Activate(pFailure);
		}
	}
	
	static void ConfirmUpdate(object pObject) { AccountWait.Confirm(Key.UpdateSuccess, Key.UpdateFailure, pObject); }
	static void ConfirmPassword(object pObject) { AccountWait.Confirm(Key.PasswordSuccess, Key.PasswordFailure, pObject); }
}
