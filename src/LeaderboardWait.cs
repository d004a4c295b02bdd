/// <summary>
/// Drives the shared wait panel for three leaderboard server calls: fetching boards, receiving
/// scores and sending a score. Each call first activates a timeout key. It then starts the request
/// coroutine with a Confirm handler placed ahead of the caller's response delegate. Once the server
/// answers, that handler switches the panel to the success or failure key. The static constructor
/// maps each key to the display states that the linked widgets show.
/// </summary>
public class LeaderboardWait : WaitPanel<LeaderboardWait.Key, LeaderboardState, LeaderboardWaitLinked, LeaderboardWait> {
	public enum Key {
		BoardsTimeout,
		BoardsSuccess,
		BoardsFailure,
		ReceiveTimeout,
		ReceiveSuccess,
		ReceiveFailure,
		SendTimeout,
		SendSuccess,
		SendFailure
	}

	static LeaderboardWait() {
		#region StateData
        // Each timing array has one entry per state in the keys that use it: two for the timeout
        // keys, one for the rest.
        float[] mTimerArray = new float[]{
			10, 1
		};

        float[] mInstantArray = new float[]{
			1
		};
		#endregion

		interruptState = LeaderboardState.Interrupt;

		//Timeout
		mStates.Add(Key.BoardsTimeout, new StateData(
			mTimerArray,
			new LeaderboardState[]{LeaderboardState.BoardsRequest, LeaderboardState.Timeout}
			));

		mStates.Add(Key.BoardsSuccess, new StateData(
			mInstantArray,
			new LeaderboardState[]{LeaderboardState.BoardsSuccess}
			));

		mStates.Add(Key.BoardsFailure, new StateData(
			mInstantArray,
			new LeaderboardState[]{LeaderboardState.BoardsFailure}
			));

		mStates.Add(Key.ReceiveTimeout, new StateData(
			mTimerArray,
			new LeaderboardState[]{LeaderboardState.ReceiveRequest, LeaderboardState.Timeout}
			));

		mStates.Add(Key.ReceiveSuccess, new StateData(
			mInstantArray,
			new LeaderboardState[]{LeaderboardState.ReceiveSuccess}
			));

		mStates.Add(Key.ReceiveFailure, new StateData(
			mInstantArray,
			new LeaderboardState[]{LeaderboardState.ReceiveFailure}
			));

		mStates.Add(Key.SendTimeout, new StateData(
			mTimerArray,
			new LeaderboardState[]{LeaderboardState.SendRequest, LeaderboardState.Timeout}
			));

		mStates.Add(Key.SendSuccess, new StateData(
			mInstantArray,
			new LeaderboardState[]{LeaderboardState.SendSuccess}
			));

		mStates.Add(Key.SendFailure, new StateData(
			mInstantArray,
			new LeaderboardState[]{LeaderboardState.SendFailure}
			));
	}

	public static void GetLeaderboards(LORDATIXResponseDelegate response = null, StateEndDelegate end = null) {
		singleton.Activate(Key.BoardsTimeout, end);

		// ConfirmBoards + response builds a multicast delegate, so the panel updates before the
		// caller's callback runs. A null response adds nothing.
		singleton.StartCoroutine(TGIAPI.instance.GetLeaderboards(ConfirmBoards + response));
	}

	public static void AddScore(LevelType pType, int difficulty, float pScore, LORDATIXResponseDelegate response = null, StateEndDelegate end = null) {
		singleton.Activate(Key.SendTimeout, end);

		var leaderboard = BustAFriendManager.GetLeaderboard(pType);

		// The score is truncated to int, so 12.9 is sent as 12.
		singleton.StartCoroutine(TGIAPI.leaderBoards.PostAddScore(leaderboard, difficulty, (int)pScore, ConfirmAdd + response));
	}

	public static void GetScores(LevelType pType, bool pRelative, bool pGlobals, int pOffset, int pCount, LORDATIXResponseDelegate response = null, StateEndDelegate end = null) {
		singleton.Activate(Key.ReceiveTimeout, end);

		var id = BustAFriendManager.LevelToLeaderboardID(pType);

		// The offset and count are passed to the request unchanged.
		singleton.StartCoroutine(TGIAPI.leaderBoards.PostGetScores(id, pRelative, pGlobals, pOffset, pCount, ConfirmGet + response));
	}

	static void Confirm(Key pSuccess, Key pFailure, object pObject) {
        var responseObject = pObject as TGIAPI.ResponseObject;

        // A response that is not a ResponseObject, including null, leaves the panel in its current
        // state.
        if(responseObject==null) {
            return;
        } else if (responseObject.success) {
            singleton.Activate(pSuccess);
        } else {
            // The error keys are stored before the failure key activates, so they are already in
            // place when the failure state is shown.
            LeaderboardWaitLinked.errorCodes = responseObject.errors.Keys;
            singleton.Activate(pFailure);
        }
	}

	static void ConfirmBoards(object pObject) {
		Confirm(Key.BoardsSuccess, Key.BoardsFailure, pObject);
	}
	
	static void ConfirmGet(object pObject) {
		Confirm(Key.ReceiveSuccess, Key.ReceiveFailure, pObject);
	}
	
	static void ConfirmAdd(object pObject) {
		Confirm(Key.SendSuccess, Key.SendFailure, pObject);
	}
}
