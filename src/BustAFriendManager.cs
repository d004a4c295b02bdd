using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hub for Bust-A-Friend's social data: the friends, challenges and leaderboards as the back-end client
/// last fetched them, and the friends picked for the coming run. Not a component: the Wait panels run its
/// requests, and callers hand in their own StartCoroutine.
/// </summary>
public class BustAFriendManager
{
	/// <summary>
	/// One received message's result: whether its sender beat the player's score, with the sender's score
	/// and world.
	/// </summary>
	public class ScoreCard
	{
		public string fromuser;
		public bool beaten;
		public int score;
		public int world;
	}

	#region Variables
	public static readonly BustAFriendManager instance = new BustAFriendManager();

	/// <summary>
	/// The friends to beat in the coming run, keyed by the score to beat, so KovoScore's target is Keys[0].
	/// A friend with the same score replaces the one before.
	/// </summary>
	public static SortedList<int, TGIAPI.Friend> selectedFriends = new SortedList<int, TGIAPI.Friend>();

	/// <summary>
	/// Filled by ScoreScreen with the challenges the last run beat, keyed by the friend's service;
	/// ChallengeWinForm sends them with a taunt.
	/// </summary>
	public static Dictionary<string, TGIAPI.Challenge> beatChallenges = new Dictionary<string, TGIAPI.Challenge>();

	/// <summary>
	/// Whether the last run beat any selected friend.
	/// </summary>
	public static bool beaten;
	#endregion

	#region Properties
	public List<TGIAPI.Friend> friends
	{
		get { return TGIAPI.instance.friends; }
	}

	/// <summary>
	/// The friends keyed by their user id, as challenges and scores name them.
	/// </summary>
	public Dictionary<string, TGIAPI.Friend> friendsByID
	{
		get
		{
			Dictionary<string, TGIAPI.Friend> tFriendsByID = new Dictionary<string, TGIAPI.Friend>();
			foreach (TGIAPI.Friend tFriend in friends)
				tFriendsByID[tFriend.ID] = tFriend;
			return tFriendsByID;
		}
	}

	/// <summary>
	/// The received messages that challenge the player, by GUID: those whose sender beat the player's score.
	/// The others only report a friend's failed attempt and show as score cards.
	/// </summary>
	public static Dictionary<string, TGIAPI.Challenge> receivedChallenges
	{
		get
		{
			Dictionary<string, TGIAPI.Challenge> tChallenges = new Dictionary<string, TGIAPI.Challenge>();
			foreach (KeyValuePair<string, TGIAPI.Challenge> tPair in TGIAPI.instance.messages)
			{
				if (tPair.Value.beaten)
					tChallenges.Add(tPair.Key, tPair.Value);
			}
			return tChallenges;
		}
	}

	/// <summary>
	/// A card for every received message.
	/// </summary>
	public static List<ScoreCard> scoreboard
	{
		get
		{
			List<ScoreCard> tCards = new List<ScoreCard>();
			foreach (TGIAPI.Challenge tMessage in TGIAPI.instance.messages.Values)
			{
				ScoreCard tCard = new ScoreCard();
				tCard.fromuser = tMessage.fromuser;
				tCard.beaten = tMessage.beaten;
				tCard.score = tMessage.score;
				tCard.world = tMessage.world;
				tCards.Add(tCard);
			}
			return tCards;
		}
	}

	/// <summary>
	/// Challenges not yet read; like the entries' new marker, any status but READ counts.
	/// </summary>
	public static int newChallengesCount
	{
		get
		{
			int tCount = 0;
			foreach (TGIAPI.Challenge tChallenge in receivedChallenges.Values)
			{
				if (tChallenge.status != TGIAPI.MessageStatus.READ)
					tCount++;
			}
			return tCount;
		}
	}
	#endregion

	#region Selection
	public static void ClearSelectedFriends()
	{
		selectedFriends.Clear();
	}

	/// <summary>
	/// A sender who is not among the friends is still selected, by id alone, and answered in the game.
	/// </summary>
	public static void AddSelectedFriend(string pUserID, float pScore)
	{
		TGIAPI.Friend tFriend;
		if (!instance.friendsByID.TryGetValue(pUserID, out tFriend))
		{
			tFriend = new TGIAPI.Friend();
			tFriend.ID = pUserID;
			tFriend.Service = "ingame";
		}

		AddSelectedFriend(tFriend, pScore);
	}

	public static void AddSelectedFriend(TGIAPI.Friend pFriend, float pScore)
	{
		selectedFriends[(int)pScore] = pFriend;
	}
	#endregion

	#region Challenges
	/// <summary>
	/// Marks the challenge READ here at once, and on the back end through the caller's StartCoroutine.
	/// </summary>
	public static void UpdateChallenges(System.Func<IEnumerator, Coroutine> pStartCoroutine, string pGUID)
	{
		TGIAPI.Challenge tChallenge;
		if (TGIAPI.instance.messages.TryGetValue(pGUID, out tChallenge))
			tChallenge.status = TGIAPI.MessageStatus.READ;

		pStartCoroutine(TGIAPI.instance.PostUpdateMessage(null, pGUID, TGIAPI.MessageStatus.READ));
	}

	/// <summary>
	/// Taunts are limited to 70 characters, the length ChallengeWinForm's error message names.
	/// </summary>
	public static bool IsTauntLengthLong(string pTaunt)
	{
		return pTaunt.Length > 70;
	}
	#endregion

	#region Requests
	/// <summary>
	/// Fetches tokens and friends, then challenges, then leaderboards, each through its Wait panel. Each
	/// request starts once the one before has answered, whatever the answer, right after that answer's own
	/// response.
	/// </summary>
	public static void GetAllSocialData(LORDATIXResponseDelegate pSocialResponse,
										SocialWait.StateEndDelegate pSocialEnd = null,
										LORDATIXResponseDelegate pChallengeResponse = null,
										ChallengeWait.StateEndDelegate pChallengeEnd = null,
										LORDATIXResponseDelegate pLeaderboardResponse = null,
										LeaderboardWait.StateEndDelegate pLeaderboardEnd = null)
	{
		SocialWait.GetTokensAndFriends(delegate(object pSocial)
		{
			if (pSocialResponse != null)
				pSocialResponse(pSocial);

			ChallengeWait.ReceiveChallenges(delegate(object pChallenge)
			{
				if (pChallengeResponse != null)
					pChallengeResponse(pChallenge);

				LeaderboardWait.GetLeaderboards(pLeaderboardResponse, pLeaderboardEnd);
			}, pChallengeEnd);
		}, pSocialEnd);
	}
	#endregion

	#region Leaderboards
	/// <summary>
	/// The level's board as GetLeaderboards last fetched it, with the player's rank; null before then.
	/// </summary>
	public static TGIAPI.LeaderboardObject GetLeaderboard(LevelType pLevel)
	{
		TGIAPI.LeaderboardObject tBoard;
		TGIAPI.leaderBoards.leaderboards.TryGetValue(LevelToLeaderboardID(pLevel), out tBoard);
		return tBoard;
	}

	/// <summary>
	/// The scores fetched for the level's board; null before any were fetched.
	/// </summary>
	public static LORDATIXLeaderboards.LeaderboardsStorage GetScores(LevelType pLevel)
	{
		LORDATIXLeaderboards.LeaderboardsStorage tStorage;
		TGIAPI.leaderBoards.storage.TryGetValue(LevelToLeaderboardID(pLevel), out tStorage);
		return tStorage;
	}

	/// <summary>
	/// The back end's board id for a level: its name in lower case, e.g. "mine". Only the playable levels
	/// have boards.
	/// </summary>
	public static string LevelToLeaderboardID(LevelType pLevel)
	{
		return pLevel.ToString().ToLower();
	}
	#endregion
}
