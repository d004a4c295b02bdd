/// <summary>
/// Enumerates challenge states: interrupt, timeout, then request, success and failure for receive
/// and send.
/// </summary>
public enum ChallengeState
{
	Interrupt = 0,
	Timeout = 1,
	ReceiveRequest = 2,
	ReceiveSuccess = 3,
	ReceiveFailure = 4,
	SendRequest = 5,
	SendSuccess = 6,
	SendFailure = 7
}
