/// <summary>
/// Enumerates leaderboard states: interrupt, timeout, then request, success and failure for boards,
/// receive and send.
/// </summary>
public enum LeaderboardState
{
	Interrupt = 0,
	Timeout = 1,
	BoardsRequest = 2,
	BoardsSuccess = 3,
	BoardsFailure = 4,
	ReceiveRequest = 5,
	ReceiveSuccess = 6,
	ReceiveFailure = 7,
	SendRequest = 8,
	SendSuccess = 9,
	SendFailure = 10
}
