// Stand-in for the game's back-end server behind the publisher's client (TGIAPI): a plain in-process server.
// While the process runs it keeps accounts, sessions, the social services linked to each account, the
// leaderboards and the challenge messages, and answers the client from what was sent to it. No request
// leaves the process. Billing answers unpaid: Auth says not owned, every serial is refused and no games are
// owned, unless a host's own SetOwned call says otherwise. The social networks' sign-in pages are stood in
// for by SocialSignIn. Reset empties it all.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TGIAPI
{
	public static class GameServer
	{
		class Account
		{
			public int id;
			public string username, email, password, firstName, lastName, country, language;
			public bool owned;
			/// <summary>Linked social services by name, in the order they were linked.</summary>
			public Dictionary<string, Identity> services = new Dictionary<string, Identity>();
		}

		/// <summary>An account's identity on one social service.</summary>
		class Identity
		{
			public string firstName, lastName, token;
		}

		class MessageRecord
		{
			public string guid;
			public int from, to, world, difficulty, score;
			public string brag;
			public MessageStatus status;
			public bool beaten;
		}

		class ScoreRecord
		{
			public int user, score, difficulty;
		}

		/// <summary>Where the social sign-in pages and their redirect live; a plain address, never fetched.</summary>
		const string SIGNIN_URL = "https://social.example/signin";

		/// <summary>The price of the one product sold (BNRFULL), in cents.</summary>
		const int PRICE = 499;

		/// <summary>The leaderboards set up for the game: one per playable level.</summary>
		static readonly string[] BOARDS = { "mine", "engineering", "orbit", "transition" };

		static readonly Dictionary<string, string> ERRORS = new Dictionary<string, string>
		{
			{ "USERNAME_TAKEN", "That username is taken." },
			{ "LOGIN_FAILED", "Unknown username or wrong password." },
			{ "NOT_LOGGED_IN", "Not logged in." },
			{ "UNKNOWN_ACCOUNT", "No account has that e-mail address or username." },
			{ "NOT_LINKED", "That service is not linked to the account." },
			{ "UNKNOWN_USER", "No such player." },
			{ "UNKNOWN_MESSAGE", "No such message." },
			{ "UNKNOWN_LEADERBOARD", "No such leaderboard." },
			{ "INVALID_SERIAL", "The serial key is not valid." },
			{ "NOT_OWNED", "The account owns no games." },
		};

		static int mLastID;
		static readonly List<Account> mAccounts = new List<Account>();
		static readonly Dictionary<string, Account> mSessions = new Dictionary<string, Account>();
		static readonly List<MessageRecord> mMessages = new List<MessageRecord>();
		static readonly Dictionary<string, List<ScoreRecord>> mBoards = new Dictionary<string, List<ScoreRecord>>();

		static GameServer()
		{
			Reset();
		}

		#region Host calls
		/// <summary>Forgets every account, session, score and message.</summary>
		public static void Reset()
		{
			mLastID = 0;
			mAccounts.Clear();
			mSessions.Clear();
			mMessages.Clear();
			mBoards.Clear();
			foreach (string tBoard in BOARDS)
				mBoards.Add(tBoard, new List<ScoreRecord>());
		}

		/// <summary>Marks the named account as owning the full game, or not. Only a host calls this.</summary>
		public static void SetOwned(string username, bool owned)
		{
			Account tAccount = Find(username);
			if (tAccount == null)
				throw new ArgumentException("No account named " + username);
			tAccount.owned = owned;
		}

		/// <summary>
		/// The social service's sign-in page: the person behind the sign-in URL (the unlinked token GetTokens
		/// hands out) signs in under the given name, the service is linked to that account, and the redirect
		/// the page would go to next is returned (it holds code=, state= and sid=). Null when the URL names no
		/// live session.
		/// </summary>
		public static string SocialSignIn(string signInURL, string firstName, string lastName)
		{
			Dictionary<string, string> tQuery = new Dictionary<string, string>();
			int tStart = signInURL.IndexOf('?');
			foreach (string tPair in signInURL.Substring(tStart + 1).Split('&'))
			{
				int tEquals = tPair.IndexOf('=');
				if (tEquals > 0)
					tQuery[tPair.Substring(0, tEquals)] = Uri.UnescapeDataString(tPair.Substring(tEquals + 1));
			}

			string tService, tSession;
			Account tAccount;
			if (tStart < 0 || !tQuery.TryGetValue("state", out tService) || !tQuery.TryGetValue("sid", out tSession)
				|| !mSessions.TryGetValue(tSession, out tAccount))
				return null;

			tAccount.services[tService] = new Identity { firstName = firstName, lastName = lastName, token = NewToken() };
			return SIGNIN_URL + "/done?code=" + NewToken() + "&state=" + Uri.EscapeDataString(tService)
				+ "&sid=" + tSession;
		}
		#endregion

		#region Accounts
		internal static ResponseObject NewUser(string username, string email, string password, string firstName,
			string lastName, string country, string language, out PlayerInfo player)
		{
			player = null;
			if (Find(username) != null)
				return Fail("USERNAME_TAKEN");

			Account tAccount = Add(username, email, password, firstName, lastName, country, language);
			player = Open(tAccount);
			return Ok();
		}

		/// <summary>A guest account, named as the game recognises guests, with a password of its own.</summary>
		internal static ResponseObject GhostAccount(out PlayerInfo player)
		{
			Account tAccount = Add(null, null, NewToken(), null, null, null, null);
			tAccount.username = "JaldaNixGuest" + tAccount.id;
			player = Open(tAccount);
			player.password = tAccount.password;
			return Ok();
		}

		/// <summary>invalidatePreviousSession ends the account's other sessions.</summary>
		internal static ResponseObject Login(string username, string password, bool invalidatePreviousSession,
			out PlayerInfo player)
		{
			player = null;
			Account tAccount = Find(username);
			if (tAccount == null || tAccount.password != password)
				return Fail("LOGIN_FAILED");

			if (invalidatePreviousSession)
			{
				foreach (string tOld in mSessions.Where(s => s.Value == tAccount).Select(s => s.Key).ToList())
					mSessions.Remove(tOld);
			}
			player = Open(tAccount);
			return Ok();
		}

		internal static ResponseObject Logoff(string session)
		{
			if (session == null || !mSessions.Remove(session))
				return Fail("NOT_LOGGED_IN");
			return Ok();
		}

		/// <summary>Null details are left as they are.</summary>
		internal static ResponseObject UpdateInfo(string session, string username, string email, string password,
			string firstName, string lastName, string country, string language, out PlayerInfo player)
		{
			player = null;
			Account tAccount = Player(session);
			if (tAccount == null)
				return Fail("NOT_LOGGED_IN");
			Account tOther = Find(username);
			if (username != null && tOther != null && tOther != tAccount)
				return Fail("USERNAME_TAKEN");

			tAccount.username = username ?? tAccount.username;
			tAccount.email = email ?? tAccount.email;
			tAccount.password = password ?? tAccount.password;
			tAccount.firstName = firstName ?? tAccount.firstName;
			tAccount.lastName = lastName ?? tAccount.lastName;
			tAccount.country = country ?? tAccount.country;
			tAccount.language = language ?? tAccount.language;
			player = Info(tAccount, session);
			return Ok();
		}

		/// <summary>
		/// Answers for an account matching every one given of e-mail and username (an empty one is not
		/// given); the reset mail itself is not sent anywhere.
		/// </summary>
		internal static ResponseObject ResetPassword(string email, string username)
		{
			bool tByEmail = !string.IsNullOrEmpty(email);
			bool tByName = !string.IsNullOrEmpty(username);
			bool tFound = (tByEmail || tByName) && mAccounts.Any(a =>
				(!tByEmail || string.Equals(a.email, email, StringComparison.OrdinalIgnoreCase)) &&
				(!tByName || string.Equals(a.username, username, StringComparison.OrdinalIgnoreCase)));
			return tFound ? Ok() : Fail("UNKNOWN_ACCOUNT");
		}
		#endregion

		#region Billing
		internal static bool Auth(string session)
		{
			Account tAccount = Player(session);
			return tAccount != null && tAccount.owned;
		}

		internal static ResponseObject SerialUser(string session, string serialKey)
		{
			return Player(session) == null ? Fail("NOT_LOGGED_IN") : Fail("INVALID_SERIAL");
		}

		internal static ResponseObject OwnedGames(string session)
		{
			Account tAccount = Player(session);
			if (tAccount == null)
				return Fail("NOT_LOGGED_IN");
			return tAccount.owned ? Ok() : Fail("NOT_OWNED");
		}

		/// <summary>Reserves an activation code and answers the checkout markup for it.</summary>
		internal static ResponseObject Reserve(string session, string sku, out string checkoutMarkup)
		{
			checkoutMarkup = null;
			if (Player(session) == null)
				return Fail("NOT_LOGGED_IN");
			checkoutMarkup = "<div id='checkout' data-sku='" + sku + "' data-code='" + NewToken() + "'></div>";
			return Ok();
		}

		internal static int Price(string sku)
		{
			return PRICE;
		}
		#endregion

		#region Social
		/// <summary>
		/// The account's token on a service when linked (no '.' in it), else the service's sign-in URL for
		/// this session.
		/// </summary>
		internal static ResponseObject Token(string session, string service, out string token)
		{
			token = null;
			Account tAccount = Player(session);
			if (tAccount == null)
				return Fail("NOT_LOGGED_IN");

			Identity tIdentity;
			token = tAccount.services.TryGetValue(service, out tIdentity) ? tIdentity.token
				: SIGNIN_URL + "?state=" + Uri.EscapeDataString(service) + "&sid=" + session;
			return Ok();
		}

		internal static ResponseObject Unlink(string session, string service)
		{
			Account tAccount = Player(session);
			if (tAccount == null)
				return Fail("NOT_LOGGED_IN");
			return tAccount.services.Remove(service) ? Ok() : Fail("NOT_LINKED");
		}

		/// <summary>
		/// The other accounts linked to a service the player is linked to, named as they are on the first
		/// such service; Service lists the shared services, comma separated.
		/// </summary>
		internal static ResponseObject Friends(string session, out List<Friend> friends)
		{
			friends = null;
			Account tAccount = Player(session);
			if (tAccount == null)
				return Fail("NOT_LOGGED_IN");

			friends = new List<Friend>();
			foreach (Account tOther in mAccounts)
			{
				List<string> tShared = tAccount.services.Keys.Where(tOther.services.ContainsKey).ToList();
				if (tOther == tAccount || tShared.Count == 0)
					continue;

				Identity tIdentity = tOther.services[tShared[0]];
				friends.Add(new Friend
				{
					ID = tOther.id.ToString(),
					Name = tIdentity.firstName + " " + tIdentity.lastName,
					FirstName = tIdentity.firstName,
					LastName = tIdentity.lastName,
					Service = string.Join(",", tShared),
				});
			}
			return Ok();
		}
		#endregion

		#region Challenges
		/// <summary>The player's messages that are not deleted, oldest first.</summary>
		internal static ResponseObject Messages(string session, out List<Challenge> challenges)
		{
			challenges = null;
			Account tAccount = Player(session);
			if (tAccount == null)
				return Fail("NOT_LOGGED_IN");

			challenges = mMessages.Where(m => m.to == tAccount.id && m.status != MessageStatus.DELETED)
				.Select(m => new Challenge(m.from.ToString(), m.to.ToString(), ById(m.from).username, m.world,
					m.difficulty, m.score, m.brag, m.status, m.guid, m.beaten, 0, 0))
				.ToList();
			return Ok();
		}

		/// <summary>Delivers the challenge, from the player, to the account named by its touser, unread.</summary>
		internal static ResponseObject SendChallenge(string session, Challenge challenge)
		{
			Account tAccount = Player(session);
			if (tAccount == null)
				return Fail("NOT_LOGGED_IN");
			int tTo;
			if (!int.TryParse(challenge.touser, out tTo) || ById(tTo) == null)
				return Fail("UNKNOWN_USER");

			mMessages.Add(new MessageRecord
			{
				guid = NewToken(),
				from = tAccount.id,
				to = tTo,
				world = challenge.world,
				difficulty = challenge.difficulty,
				score = challenge.score,
				brag = challenge.brag,
				status = MessageStatus.UNREAD,
				beaten = challenge.beaten,
			});
			return Ok();
		}

		internal static ResponseObject UpdateMessage(string session, string guid, MessageStatus status)
		{
			Account tAccount = Player(session);
			if (tAccount == null)
				return Fail("NOT_LOGGED_IN");
			MessageRecord tMessage = mMessages.FirstOrDefault(m => m.guid == guid && m.to == tAccount.id);
			if (tMessage == null)
				return Fail("UNKNOWN_MESSAGE");

			tMessage.status = status;
			return Ok();
		}
		#endregion

		#region Leaderboards
		/// <summary>Every board, with the player's rank on it (0 without a score).</summary>
		internal static ResponseObject Leaderboards(string session, out List<LeaderboardObject> leaderboards)
		{
			leaderboards = null;
			Account tAccount = Player(session);
			if (tAccount == null)
				return Fail("NOT_LOGGED_IN");

			leaderboards = BOARDS.Select(b => new LeaderboardObject { id = b, user_rank = Rank(b, tAccount) }).ToList();
			return Ok();
		}

		/// <summary>
		/// A board keeps each player's best score with the difficulty it was made on; the answer is the
		/// player's rank after it.
		/// </summary>
		internal static ResponseObject AddScore(string session, string id, int difficulty, int score, out int rank)
		{
			rank = 0;
			Account tAccount = Player(session);
			if (tAccount == null)
				return Fail("NOT_LOGGED_IN");
			List<ScoreRecord> tBoard;
			if (id == null || !mBoards.TryGetValue(id, out tBoard))
				return Fail("UNKNOWN_LEADERBOARD");

			ScoreRecord tRecord = tBoard.FirstOrDefault(r => r.user == tAccount.id);
			if (tRecord == null)
				tBoard.Add(new ScoreRecord { user = tAccount.id, score = score, difficulty = difficulty });
			else if (score > tRecord.score)
			{
				tRecord.score = score;
				tRecord.difficulty = difficulty;
			}
			rank = Rank(id, tAccount);
			return Ok();
		}

		/// <summary>
		/// Up to count scores from position offset (0 is the top) of the board ranked best first: everyone's,
		/// or the player's and their friends' only. Around-the-player views come from the offset the caller
		/// works out from its rank.
		/// </summary>
		internal static ResponseObject GetScores(string session, string id, bool globals, int offset, int count,
			out List<ScoreObject> scores)
		{
			scores = null;
			Account tAccount = Player(session);
			if (tAccount == null)
				return Fail("NOT_LOGGED_IN");
			if (id == null || !mBoards.ContainsKey(id))
				return Fail("UNKNOWN_LEADERBOARD");

			List<Friend> tFriends;
			Friends(session, out tFriends);
			scores = Ranked(id)
				.Where(r => globals || r.user == tAccount.id || tFriends.Any(f => f.ID == r.user.ToString()))
				.Skip(Math.Max(offset, 0)).Take(count)
				.Select(r => new ScoreObject
				{
					user_ID = r.user,
					username = ById(r.user).username,
					score_value = r.score,
					score_difficulty_level = r.difficulty,
				})
				.ToList();
			return Ok();
		}

		/// <summary>Best first; equal scores keep the order they were first sent in.</summary>
		static IEnumerable<ScoreRecord> Ranked(string id)
		{
			return mBoards[id].OrderByDescending(r => r.score);
		}

		static int Rank(string id, Account account)
		{
			return Ranked(id).Select(r => r.user).ToList().IndexOf(account.id) + 1;
		}
		#endregion

		#region Helpers
		static Account Add(string username, string email, string password, string firstName, string lastName,
			string country, string language)
		{
			Account tAccount = new Account
			{
				id = ++mLastID, username = username, email = email, password = password,
				firstName = firstName, lastName = lastName, country = country, language = language,
			};
			mAccounts.Add(tAccount);
			return tAccount;
		}

		/// <summary>Starts a session for the account.</summary>
		static PlayerInfo Open(Account account)
		{
			string tSession = NewToken();
			mSessions.Add(tSession, account);
			return Info(account, tSession);
		}

		static PlayerInfo Info(Account account, string session)
		{
			return new PlayerInfo
			{
				username = account.username,
				userID = account.id.ToString(),
				lordatixToken = session,
				firstname = account.firstName,
				lastname = account.lastName,
			};
		}

		static Account Find(string username)
		{
			return mAccounts.FirstOrDefault(a => string.Equals(a.username, username, StringComparison.OrdinalIgnoreCase));
		}

		static Account ById(int id)
		{
			return mAccounts.FirstOrDefault(a => a.id == id);
		}

		static Account Player(string session)
		{
			Account tAccount = null;
			if (session != null)
				mSessions.TryGetValue(session, out tAccount);
			return tAccount;
		}

		/// <summary>Tokens, codes and ids hold no '.', so a linked service's token is told from a URL.</summary>
		static string NewToken()
		{
			return Guid.NewGuid().ToString("N");
		}

		static ResponseObject Ok()
		{
			return new ResponseObject { success = true };
		}

		static ResponseObject Fail(string code)
		{
			ResponseObject tAnswer = new ResponseObject { success = false };
			tAnswer.errors.Add(code, ERRORS[code]);
			return tAnswer;
		}
		#endregion
	}
}
