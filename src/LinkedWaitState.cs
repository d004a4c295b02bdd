/// <summary>
/// Enumerates wait states: a server request followed by timeout, success or failure.
/// </summary>
public enum LinkedWaitState
{
	ServerRequest = 0,
	Timeout = 1,
	Success = 2,
	Failure = 3
}
