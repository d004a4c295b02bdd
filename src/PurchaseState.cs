/// <summary>
/// Enumerates purchase states: timeout at zero, then request, success and failure for
/// authentication, reservation and submission.
/// </summary>
public enum PurchaseState
{
	Timeout = 0,
	AuthenticationRequest = 1,
	AuthenticationSuccess = 2,
	AuthenticationFailure = 3,
	ReservationRequest = 4,
	ReservationSuccess = 5,
	ReservationFailure = 6,
	SubmissionRequest = 7,
	SubmissionSuccess = 8,
	SubmissionFailure = 9
}
