// Stand-in for the publisher's back-end client (namespace TGIAPI): the data types its answers carry and the
// static classes `instance`, `purchasing` and `leaderBoards` whose methods are the API calls. Every call is a
// coroutine: when started it sends its request to the in-process GameServer, waits a frame, then keeps what
// the answer brings (the current player, friends, messages, leaderboards) and hands the answer to the
// delegate it was given. It is compiled into the game assembly, as it takes the game's
// LORDATIXResponseDelegate and fills the game's profile.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The calls read TGIAPI.instance.X(...) and TGIAPI.purchasing.X(...), so these class names are lower case.
#pragma warning disable CS8981

namespace TGIAPI
{
	#region Data
	/// <summary>The answer to an account, social, challenge, leaderboard or billing call.</summary>
	public class ResponseObject
	{
		public bool success;
		/// <summary>Error code to its text; empty on success.</summary>
		public Dictionary<string, string> errors = new Dictionary<string, string>();
	}

	/// <summary>The logged-in player, kept in the game's profile.</summary>
	public class PlayerInfo
	{
		public string username;
		public string password;
		public string userID;
		public string firstname;
		public string lastname;
		/// <summary>The session.</summary>
		public string lordatixToken;
		/// <summary>The player's token on the service when linked, else its sign-in URL.</summary>
		public string facebookToken;
	}

	public class Friend
	{
		public string ID;
		public string Name;
		public string FirstName;
		public string LastName;
		/// <summary>The services shared with the player, comma separated.</summary>
		public string Service;
		/// <summary>The friend's picture; the stand-in loads none, so it stays null.</summary>
		public Material Mat;
	}

	public enum MessageStatus
	{
		UNREAD,
		READ,
		DELETED
	}

	/// <summary>A challenge message: a score to beat on a world and difficulty, with a taunt.</summary>
	public class Challenge
	{
		public string fromuser;
		public string touser;
		/// <summary>The sender's username.</summary>
		public string username;
		public int world;
		public int difficulty;
		public int score;
		public string brag;
		public MessageStatus status;
		public string GUID;
		/// <summary>Whether the sender beat the score of the one it goes to.</summary>
		public bool beaten;

		/// <summary>The last two values are taken as the game passes them (0) and not kept.</summary>
		public Challenge(string fromuser, string touser, string username, int world, int difficulty, int score,
			string brag, MessageStatus status, string GUID, bool beaten, int reserved1, int reserved2)
		{
			this.fromuser = fromuser;
			this.touser = touser;
			this.username = username;
			this.world = world;
			this.difficulty = difficulty;
			this.score = score;
			this.brag = brag;
			this.status = status;
			this.GUID = GUID;
			this.beaten = beaten;
		}
	}

	public class LeaderboardObject
	{
		public string id;
		/// <summary>The player's rank on the board, 1 for the top; 0 without a score.</summary>
		public int user_rank;
	}

	public class ScoreObject
	{
		public int user_ID;
		public string username;
		public int score_value;
		public int score_difficulty_level;
	}

	/// <summary>Kept in the profile file by the game; the stand-in fills none of these.</summary>
	public class Message { }
	public class FriendData { }
	public class AchievementObject { }
	public class ProductObject { }
	#endregion

	#region Calls
	/// <summary>Account, social, challenge and billing calls, and what their answers brought.</summary>
	public static class instance
	{
		/// <summary>The session this client holds; null when logged off.</summary>
		internal static string session;

		/// <summary>The player's friends, as GetFriends last answered.</summary>
		public static readonly List<Friend> friends = new List<Friend>();

		/// <summary>The player's messages by GUID, as GetHandleMessages last answered.</summary>
		public static readonly Dictionary<string, Challenge> messages = new Dictionary<string, Challenge>();

		#region Accounts
		/// <summary>Creates the account and logs it in.</summary>
		public static IEnumerator NewUser(LORDATIXResponseDelegate response, string username, string email,
			string password, string firstName, string lastName, string country, string language)
		{
			PlayerInfo tPlayer;
			ResponseObject tAnswer = GameServer.NewUser(username, email, password, firstName, lastName, country,
				language, out tPlayer);
			yield return null;
			if (tAnswer.success)
				LoggedIn(tPlayer, password);
			Answer(response, tAnswer);
		}

		/// <summary>Creates a guest account and logs it in.</summary>
		public static IEnumerator GhostAccount(LORDATIXResponseDelegate response)
		{
			PlayerInfo tPlayer;
			ResponseObject tAnswer = GameServer.GhostAccount(out tPlayer);
			yield return null;
			LoggedIn(tPlayer, tPlayer.password);
			Answer(response, tAnswer);
		}

		/// <summary>The last value is taken as the game passes it and not used.</summary>
		public static IEnumerator PostLogin(LORDATIXResponseDelegate response, string username, string password,
			bool invalidatePreviousSession, bool reserved)
		{
			PlayerInfo tPlayer;
			ResponseObject tAnswer = GameServer.Login(username, password, invalidatePreviousSession, out tPlayer);
			yield return null;
			if (tAnswer.success)
				LoggedIn(tPlayer, password);
			Answer(response, tAnswer);
		}

		public static IEnumerator PostLogoff(LORDATIXResponseDelegate response = null)
		{
			string tSession = session;
			ResponseObject tAnswer = GameServer.Logoff(tSession);
			yield return null;
			if (tAnswer.success)
				LoggedOff(tSession);
			Answer(response, tAnswer);
		}

		/// <summary>Logs off without an answer, for quitting.</summary>
		public static IEnumerator QuickPostLogout()
		{
			string tSession = session;
			ResponseObject tAnswer = GameServer.Logoff(tSession);
			yield return null;
			if (tAnswer.success)
				LoggedOff(tSession);
		}

		/// <summary>Null details are left as they are.</summary>
		public static IEnumerator UpdateInfo(LORDATIXResponseDelegate response, string username, string email,
			string password, string firstName, string lastName, string country, string language)
		{
			PlayerInfo tInfo;
			ResponseObject tAnswer = GameServer.UpdateInfo(session, username, email, password, firstName, lastName,
				country, language, out tInfo);
			yield return null;
			if (tAnswer.success)
			{
				PlayerInfo tPlayer = Profile.current.thePlayer;
				tPlayer.username = tInfo.username;
				tPlayer.firstname = tInfo.firstname;
				tPlayer.lastname = tInfo.lastname;
				if (password != null)
					tPlayer.password = password;
			}
			Answer(response, tAnswer);
		}

		public static IEnumerator PostResetPassword(string email, string username, LORDATIXResponseDelegate response)
		{
			ResponseObject tAnswer = GameServer.ResetPassword(email, username);
			yield return null;
			Answer(response, tAnswer);
		}
		#endregion

		#region Billing
		/// <summary>Answers a boxed bool: whether the player owns the full game.</summary>
		public static IEnumerator Auth(LORDATIXResponseDelegate response)
		{
			bool tOwned = GameServer.Auth(session);
			yield return null;
			Answer(response, tOwned);
		}

		public static IEnumerator SerialUser(LORDATIXResponseDelegate response, string serialKey)
		{
			ResponseObject tAnswer = GameServer.SerialUser(session, serialKey);
			yield return null;
			Answer(response, tAnswer);
		}

		/// <summary>Succeeds when the player owns a game.</summary>
		public static IEnumerator GetOwnedGames(LORDATIXResponseDelegate response)
		{
			ResponseObject tAnswer = GameServer.OwnedGames(session);
			yield return null;
			Answer(response, tAnswer);
		}
		#endregion

		#region Social
		/// <summary>Keeps the player's token, or sign-in URL, for the one service the game reads.</summary>
		public static IEnumerator GetTokens(LORDATIXResponseDelegate response)
		{
			string tToken;
			ResponseObject tAnswer = GameServer.Token(session, "facebook", out tToken);
			yield return null;
			if (tAnswer.success)
				Profile.current.thePlayer.facebookToken = tToken;
			Answer(response, tAnswer);
		}

		/// <summary>The answer brings the player's tokens again, as after GetTokens.</summary>
		public static IEnumerator PostUnlinkSocialService(LORDATIXResponseDelegate response, string service)
		{
			string tToken;
			ResponseObject tAnswer = GameServer.Unlink(session, service);
			GameServer.Token(session, "facebook", out tToken);
			yield return null;
			if (tAnswer.success)
				Profile.current.thePlayer.facebookToken = tToken;
			Answer(response, tAnswer);
		}

		public static IEnumerator GetFriends(LORDATIXResponseDelegate response)
		{
			List<Friend> tFriends;
			ResponseObject tAnswer = GameServer.Friends(session, out tFriends);
			yield return null;
			if (tAnswer.success)
			{
				friends.Clear();
				friends.AddRange(tFriends);
			}
			Answer(response, tAnswer);
		}
		#endregion

		#region Challenges
		public static IEnumerator GetHandleMessages(LORDATIXResponseDelegate response)
		{
			List<Challenge> tChallenges;
			ResponseObject tAnswer = GameServer.Messages(session, out tChallenges);
			yield return null;
			if (tAnswer.success)
			{
				messages.Clear();
				foreach (Challenge tChallenge in tChallenges)
					messages.Add(tChallenge.GUID, tChallenge);
			}
			Answer(response, tAnswer);
		}

		/// <summary>
		/// Delivers the challenge in the game whatever the service ("ingame" or a social service); the
		/// stand-in's services keep no walls to post it on.
		/// </summary>
		public static IEnumerator SendChallenge(LORDATIXResponseDelegate response, Challenge challenge, string service)
		{
			ResponseObject tAnswer = GameServer.SendChallenge(session, challenge);
			yield return null;
			Answer(response, tAnswer);
		}

		public static IEnumerator PostUpdateMessage(LORDATIXResponseDelegate response, string guid, MessageStatus status)
		{
			ResponseObject tAnswer = GameServer.UpdateMessage(session, guid, status);
			yield return null;
			Answer(response, tAnswer);
		}
		#endregion

		#region Leaderboards
		/// <summary>Keeps the boards, with the player's rank on each, in leaderBoards.leaderboards.</summary>
		public static IEnumerator GetLeaderboards(LORDATIXResponseDelegate response)
		{
			List<LeaderboardObject> tBoards;
			ResponseObject tAnswer = GameServer.Leaderboards(session, out tBoards);
			yield return null;
			if (tAnswer.success)
			{
				leaderBoards.leaderboards.Clear();
				foreach (LeaderboardObject tBoard in tBoards)
					leaderBoards.leaderboards.Add(tBoard.id, tBoard);
			}
			Answer(response, tAnswer);
		}
		#endregion

		#region Helpers
		internal static void Answer(LORDATIXResponseDelegate response, object answer)
		{
			if (response != null)
				response(answer);
		}

		/// <summary>The new player replaces the profile's one; what the last player fetched is dropped.</summary>
		static void LoggedIn(PlayerInfo player, string password)
		{
			session = player.lordatixToken;
			player.password = password;
			Profile.current.thePlayer = player;
			Forget();
		}

		/// <summary>Only the session the answer ended is dropped (a newer login may have replaced it).</summary>
		static void LoggedOff(string oldSession)
		{
			if (session != oldSession)
				return;
			session = null;
			Profile.current.thePlayer.lordatixToken = null;
			Forget();
		}

		static void Forget()
		{
			friends.Clear();
			messages.Clear();
			leaderBoards.leaderboards.Clear();
			leaderBoards.storage.Clear();
		}
		#endregion
	}

	/// <summary>Purchase calls.</summary>
	public static class purchasing
	{
		/// <summary>
		/// Reserves an activation code for the product and keeps the checkout page for it (the game's cart
		/// page with the billing markup in it) in the globals, where the purchase browser loads it from.
		/// </summary>
		public static IEnumerator ActivationCodeReservation(LORDATIXPurchasing.Codetype.SKU sku, object options,
			LORDATIXResponseDelegate response)
		{
			string tMarkup;
			ResponseObject tAnswer = GameServer.Reserve(instance.session, sku.ToString(), out tMarkup);
			yield return null;
			if (tAnswer.success)
				Profile.globals.purchaseHTMLSource = GlobalConstants.CARTHTML.Replace("%HTMLMORSEL%", tMarkup);
			instance.Answer(response, tAnswer);
		}

		/// <summary>Keeps the product's price, in cents, in the globals.</summary>
		public static IEnumerator GetPurchasePrice(LORDATIXPurchasing.Codetype.SKU sku, LORDATIXResponseDelegate response)
		{
			int tPrice = GameServer.Price(sku.ToString());
			yield return null;
			Profile.globals.productPrice = tPrice;
			instance.Answer(response, new ResponseObject { success = true });
		}
	}

	/// <summary>Score calls, and the boards and scores they brought.</summary>
	public static class leaderBoards
	{
		/// <summary>The boards by id, as GetLeaderboards last answered.</summary>
		public static readonly Dictionary<string, LeaderboardObject> leaderboards = new Dictionary<string, LeaderboardObject>();

		/// <summary>The scores fetched for each board id.</summary>
		public static readonly Dictionary<string, LORDATIXLeaderboards.LeaderboardsStorage> storage =
			new Dictionary<string, LORDATIXLeaderboards.LeaderboardsStorage>();

		/// <summary>Sends a score; the player's new rank is kept on the board passed.</summary>
		public static IEnumerator PostAddScore(LeaderboardObject leaderboard, int difficulty, int score,
			LORDATIXResponseDelegate response)
		{
			int tRank;
			ResponseObject tAnswer = GameServer.AddScore(instance.session, leaderboard == null ? null : leaderboard.id,
				difficulty, score, out tRank);
			yield return null;
			if (tAnswer.success)
				leaderboard.user_rank = tRank;
			instance.Answer(response, tAnswer);
		}

		/// <summary>
		/// Fetches count scores from position offset, of everyone (globals) or of the player and friends, and
		/// keeps them in the board's storage under the view asked for (relative or from the top).
		/// </summary>
		public static IEnumerator PostGetScores(string id, bool relative, bool globals, int offset, int count,
			LORDATIXResponseDelegate response)
		{
			List<ScoreObject> tScores;
			ResponseObject tAnswer = GameServer.GetScores(instance.session, id, globals, offset, count, out tScores);
			yield return null;
			if (tAnswer.success)
			{
				LORDATIXLeaderboards.LeaderboardsStorage tStorage;
				if (!storage.TryGetValue(id, out tStorage))
					storage.Add(id, tStorage = new LORDATIXLeaderboards.LeaderboardsStorage());
				tStorage.Store(relative, globals, tScores);
			}
			instance.Answer(response, tAnswer);
		}
	}
	#endregion
}
