/// <summary>
/// Enumerates account request states: interrupt, timeout, then request, success and failure for
/// login, logout, update and password.
/// </summary>
public enum AccountState
{
	Interrupt = 0,
	Timeout = 1,
	LoginRequest = 2,
	LoginSuccess = 3,
	LoginFailure = 4,
	LogoutRequest = 5,
	LogoutSuccess = 6,
	LogoutFailure = 7,
	UpdateRequest = 8,
	UpdateSuccess = 9,
	UpdateFailure = 10,
	PasswordRequest = 11,
	PasswordSuccess = 12,
	PasswordFailure = 13
}
