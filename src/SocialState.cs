/// <summary>
/// Enumerates social states: interrupt, timeout, request, success and failure for tokens, friends
/// and unlink, then persist request and timeout.
/// </summary>
public enum SocialState
{
	Interrupt = 0,
	Timeout = 1,
	TokensRequest = 2,
	TokensSuccess = 3,
	TokensFailure = 4,
	FriendsRequest = 5,
	FriendsSuccess = 6,
	FriendsFailure = 7,
	UnlinkRequest = 8,
	UnlinkSuccess = 9,
	UnlinkFailure = 10,
	PersistRequest = 11,
	PersistTimeout = 12
}
