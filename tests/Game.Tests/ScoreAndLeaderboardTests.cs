using System;
using System.Collections.Generic;
using TGIAPI;
using UnityEngine;
using Xunit;

/// <summary>The score screen after a death and the leaderboards.</summary>
public class ScoreAndLeaderboardTests : Harness
{
	public ScoreAndLeaderboardTests()
	{
		// Every test starts in the mine level; the licence theory sets another.
		Set(typeof(LevelManager), "mCurrentLevelName", LevelManager.MINE);
	}

	#region Scene
	static UILabel Label(GameObject parent, string name) { return Add<UILabel>(Make(name, parent)); }

	static ActivateChildrenToggle Toggle(GameObject parent, string name)
	{
		GameObject go = Make(name, parent);
		Make("content", go);
		return Add<ActivateChildrenToggle>(go);
	}

	/// <summary>The player as the level holds it, with the run's score and distance; its scripts off, as after a death.</summary>
	static void Kovo(float score, float distance)
	{
		GameObject kovo = Kovo(true);
		kovo.active = true;
		// Only KovoFinder stays enabled, so Kovo's components can be found while none of them
		// runs.
		foreach (MonoBehaviour b in kovo.GetComponentsInChildren<MonoBehaviour>()) b.enabled = b is KovoFinder;
		kovo.GetComponent<KovoScore>().SetScore(score);
		// The run's distance is Kovo's z, shown through Localizer.FormatUnits.
		kovo.transform.position = new Vector3(0, 0, distance);
	}

	static T Board<T>(GameObject parent) where T : LeaderboardScreen
	{
		GameObject go = Make("Leaderboard", parent), grid = Make("Grid", go), entry = Make("Entry", grid);
		LeaderboardEntry master = Add<LeaderboardEntry>(entry, "rank", Label(entry, "rank"), "score", Label(entry, "score"),
			"image", Add<UITexture>(Make("image", entry)), "name", Label(entry, "name"),
			"difficulty", Label(entry, "difficulty"), "highlight", Label(entry, "highlight"));
		object[] fields = { "masterEntry", master, "grid", Add<UIGrid>(grid), "scrollBar", Add<UIScrollBar>(Make("Bar", go)),
			"globalsLabel", Label(go, "globals"), "relativeLabel", Label(go, "relative"), "watermarkLabel", Label(go, "watermark"),
			"draggablePanel", Add<UIDraggablePanel>(grid), "waitPanel", Toggle(go, "Wait"),
			"loggedOutPanel", Toggle(go, "LoggedOut"), "buttonsPanel", Toggle(go, "Buttons") };
		// Only the main screen has tabs; the name and value are appended as one more pair.
		if (typeof(T) == typeof(LeaderboardScreenMain))
		{
			Array.Resize(ref fields, fields.Length + 2);
			fields[fields.Length - 2] = "tabCollection";
			fields[fields.Length - 1] = Add<TabCollection>(Make("Tabs", go), "tabs", new TabPanel[0]);
		}
		return Add<T>(go, fields);
	}

	/// <summary>The rows the board shows: rank, name, score, whether marked as the player's.</summary>
	static List<string> Rows(LeaderboardScreen board)
	{
		List<string> rows = new List<string>();
		foreach (LeaderboardEntry e in Get<List<LeaderboardEntry>>(board, "list"))
			if (e.gameObject.active)
				rows.Add(Get<UILabel>(e, "rank").text + " " + Get<UILabel>(e, "name").text + " " + Get<UILabel>(e, "score").text
					+ (Get<UILabel>(e, "highlight").alpha == 1 ? " *" : ""));
		return rows;
	}

	class Score
	{
		public ScoreScreen screen;
		public GameObject results, bafOnly, survivalOnly;
		public ScoreScreen_Quest quest;
		public LeaderboardScreen board;
		public QuestSelectScreen quests;
		public ChallengeFriends challenges;
		public PurchasePopup popup;
		public ActivateChildrenToggle win, lose;
		public UIAnchor highScore;
	}

	/// <summary>The player after a run's end, and the level's score screen, its panels hidden until it opens.</summary>
	static Score ScoreScreenOf(float score = 100)
	{
		Kovo(score, 56);
		Score s = new Score();
		s.highScore = Add<UIAnchor>(Make("HighScore"));
		Add<ScorePanel>(Make("ScorePanel"), "highScore", s.highScore);
		GameObject go = Make("ScoreScreen");
		s.results = Make("BustAFriendAndSurvival", go);
		Add<ScoreScreen_BustAFriendAndSurvival>(s.results, "score", Label(s.results, "score"), "distance", Label(s.results, "distance"));
		s.bafOnly = Make("BustAFriend", go);
		GameObject questAndSurvival = Make("QuestAndSurvival", go);
		s.survivalOnly = Make("Survival", go);
		GameObject quest = Make("Quest", go);
		s.quest = Add<ScoreScreen_Quest>(quest, "difficultyLabel", Label(quest, "difficulty"), "questsBeatenLabel", Label(quest, "beaten"),
			"trophies", new UILabel[0]);
		s.board = Board<LeaderboardScreen>(s.survivalOnly);
		GameObject list = Make("Quests", questAndSurvival), qEntry = Make("Entry", list);
		s.quests = Add<QuestSelectScreen>(list, "masterEntry", Add<QuestSelectEntry>(qEntry, "number", Label(qEntry, "n"),
			"title", Label(qEntry, "t"), "description", Label(qEntry, "d"), "trophies", new UITexture[0]));
		GameObject challenges = Make("ChallengeFriends", go);
		s.challenges = Add<ChallengeFriends>(challenges, "entries", new ChallengeFriendsEntry[0], "offlinePanel", Toggle(challenges, "Offline"),
			"challengesPanel", Toggle(challenges, "Challenges"), "socialPanel", Toggle(challenges, "Social"));
		GameObject popup = Make("PurchasePopup");
		UITexture background = Add<UITexture>(Make("Background", popup));
		background.material = new Material();
		s.popup = Add<PurchasePopup>(popup, "backgroundTexture", background, "priceLabel", Label(popup, "price"), "textures", new Texture[5]);
		s.win = Toggle(null, "ChallengeWin");
		s.lose = Toggle(null, "ChallengeLose");
		// All panels start inactive so that only the ones the screen opens for the mode show.
		foreach (Transform child in go.transform) child.gameObject.SetActiveRecursively(false);
		foreach (Transform child in popup.transform) child.gameObject.SetActiveRecursively(false);
		s.screen = Add<ScoreScreen>(go, "bust_A_FriendAndSurvival", s.results, "bust_A_Friend", s.bafOnly,
			"questAndSurvival", questAndSurvival, "quest", s.quest, "survival", s.survivalOnly, "buttonsPanel", Make("Buttons", go),
			"challengeFriends", s.challenges, "leaderboardScreen", s.board, "questSelectScreen", s.quests, "purchasePopup", s.popup);
		// The scene's senders: "Open" opens the screen, the challenge results open their forms.
		Sender(go, "Open", go);
		Sender(go, "OpenChallengeWin", s.win.gameObject);
		Sender(go, "OpenChallengeLose", s.lose.gameObject);
		return s;
	}

	static void Sender(GameObject on, string group, GameObject target)
	{
		SendMessageToTargets sender = Add<SendMessageToTargets>(on, "groupName", group);
		sender.messageName = "OnActivate";
		sender.targetObjects.Add(target);
	}
	#endregion

	#region Back end
	/// <summary>Another player with a score on the Mine board, linked to the social service when named.</summary>
	static PlayerInfo Other(string name, int score, string socialName = null)
	{
		PlayerInfo p;
		// A score of 0 makes an account with no score on the board.
		GameServer.NewUser(name, name + "@mail.example", "pw", name, "X", null, null, out p);
		int rank;
		if (score > 0) GameServer.AddScore(p.lordatixToken, "mine", 1, score, out rank);
		if (socialName != null) Link(p.lordatixToken, socialName);
		return p;
	}

	static void Link(string session, string name)
	{
		string url;
		GameServer.Token(session, "facebook", out url);
		GameServer.SocialSignIn(url, name, "Friend");
	}

	/// <summary>Creates the account and logs in as the login form does, then fetches the social data and boards.</summary>
	void LogIn(string name, bool linked = false)
	{
		AccountWait.CreateUser(name, name + "@mail.example", "pw", null, null, "Pat", "Player");
		Assert.True(FramesUntil(() => LoginWidget.state));
		if (linked)
		{
			Add<SocialForm>(Make("SocialForm"));
			Link(Profile.current.thePlayer.lordatixToken, "Pat");
		}
		bool done = false;
		BustAFriendManager.GetAllSocialData(null, null, null, null, o => done = true);
		Assert.True(FramesUntil(() => done));
	}
	#endregion

	static bool Opened() { return FramesUntil(() => DialogPanel.Contains<ScoreScreen>(), 120); }

	#region score screen
	[Fact]
	public void SurvivalDeathShowsTheRunsResultsAndPitchesTheFullGame()
	{
		LevelManager.mode = GameMode.Survival;
		Profile.current.GetLevel(LevelType.Mine).runCountByMode[(int)GameMode.Survival] = 16;
		Score s = ScoreScreenOf(1234.5f);

		ScoreScreen.Display();
		// Not open after 30 frames but open by 120: the screen appears after a delay.
		Frames(30);
		Assert.False(DialogPanel.Contains<ScoreScreen>());
		Assert.True(Opened());

		ScoreScreen_BustAFriendAndSurvival results = s.results.GetComponent<ScoreScreen_BustAFriendAndSurvival>();
		// 1234.5 is shown as "1,234", without the fraction.
		Assert.Equal("1,234", Get<UILabel>(results, "score").text);
		Assert.Equal(Localizer.FormatUnits(56), Get<UILabel>(results, "distance").text);
		// The high-score anchor goes top right in Survival and top left in Quest.
		Assert.Equal(UIAnchor.Side.TopRight, s.highScore.side);
		// Panels for the other modes are destroyed, so their references compare equal to null.
		Assert.True(s.quest == null && s.bafOnly == null && s.survivalOnly != null);
		Assert.True(Get<ActivateChildrenToggle>(s.board, "loggedOutPanel").activated);
		Assert.True(Get<ActivateChildrenToggle>(s.challenges, "offlinePanel").activated);
		// The 16th run of a copy that is not owned: the pitch opens over the screen.
		Assert.Same(s.popup, DialogPanel.top);
		Assert.Same(s.screen, s.popup.parent);
		// "Test" is the level the tests run in; staying there means no move to the menu.
		Assert.Equal("Test", Application.loadedLevelName);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void QuestDeathShowsTheQuestsBeatenAndTheQuestList()
	{
		LevelManager.mode = GameMode.Quest;
		Profile.current.GetLevel(LevelType.Mine).runCountByMode[(int)GameMode.Quest] = 7;
		Score s = ScoreScreenOf();
		ScoreScreen.questsBeaten = 3;

		ScoreScreen.Display();
		Assert.True(Opened());

		Assert.Equal("3", Get<UILabel>(s.quest, "questsBeatenLabel").text);
		Assert.Equal("on Easy", Get<UILabel>(s.quest, "difficultyLabel").text);
		Assert.Equal(UIAnchor.Side.TopLeft, s.highScore.side);
		Assert.True(s.results == null && s.bafOnly == null && s.survivalOnly == null);
		int shown = Get<List<QuestSelectEntry>>(s.quests, "list").FindAll(e => e.gameObject.active).Count;
		Assert.Equal(QuestManager.GetQuestsByLevel(LevelType.Mine).Count, shown);
		Assert.Same(s.screen, DialogPanel.top);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void BustAFriendDeathShowsTheChallengeResultToAnOwnedCopy()
	{
		PlayerInfo high = Other("high", 0);
		LogIn("pat");
		Profile.globals.isOnline = true;
		GameServer.SetOwned("pat", true);
		PurchaseWait.Authenticate();
		Assert.True(FramesUntil(() => PurchaseWidget.state));
		LevelManager.mode = GameMode.BustAFriend;
		BustAFriendManager.ClearSelectedFriends();
		BustAFriendManager.AddSelectedFriend(high.userID, 5000);
		Score s = ScoreScreenOf(1234);

		ScoreScreen.Display();
		Assert.True(Opened());

		Assert.False(BustAFriendManager.beaten);
		// 1234 is below the selected friend's 5000, so the challenge is lost.
		Assert.True(s.lose.activated && !s.win.activated);
		Assert.True(s.quest == null && s.survivalOnly == null && s.bafOnly != null && s.results != null);
		Assert.Equal("1,234", Get<UILabel>(s.results.GetComponent<ScoreScreen_BustAFriendAndSurvival>(), "score").text);
		Assert.False(Get<ActivateChildrenToggle>(s.challenges, "socialPanel").activated);
		// Owned: no pitch over the screen, and the level stays.
		Assert.Same(s.screen, DialogPanel.top);
		Assert.Equal("Test", Application.loadedLevelName);
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>
	/// Offline, Engineering Survival goes to the menu but Mine Quest stays; online, Orbit Quest
	/// goes to the menu unless the copy is owned, and owned Orbit Survival stays.
	/// </summary>
	[Theory]
	[InlineData(false, false, LevelType.Engineering, GameMode.Survival, true)]
	[InlineData(false, false, LevelType.Mine, GameMode.Quest, false)]
	[InlineData(true, false, LevelType.Orbit, GameMode.Quest, true)]
	[InlineData(true, true, LevelType.Orbit, GameMode.Survival, false)]
	public void TheLicenceReCheckSendsALockedLevelToTheMenu(bool online, bool owned, LevelType level, GameMode mode, bool toMenu)
	{
		if (online)
		{
			LogIn("pat");
			Profile.globals.isOnline = true;
			if (owned) GameServer.SetOwned("pat", true);
		}
		Set(typeof(LevelManager), "mCurrentLevelName", LevelManager.TypeToName(level));
		LevelManager.mode = mode;
		Score s = ScoreScreenOf(100);

		ScoreScreen.Display();
		Frames(60);

		Assert.Equal(toMenu ? LevelManager.MENU : "Test", Application.loadedLevelName);
		Assert.Equal(!toMenu, DialogPanel.Contains<ScoreScreen>());
		Assert.Equal(!toMenu, UnlockManager.IsUnlocked(level, mode));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>
	/// Pitched at 24 and 40 runs, not at 7 or 20; the first test shows 16 pitched too.
	/// </summary>
	[Theory]
	[InlineData(24, true)]
	[InlineData(7, false)]
	[InlineData(20, false)]
	[InlineData(40, true)]
	public void TheSalesPitchFollowsTheRunCount(int runs, bool pitched)
	{
		LevelManager.mode = GameMode.Survival;
		Profile.current.GetLevel(LevelType.Mine).runCountByMode[(int)GameMode.Survival] = runs;
		Score s = ScoreScreenOf(100);

		ScoreScreen.Display();
		Assert.True(Opened());

		Assert.Equal(pitched, DialogPanel.top == s.popup);
	}
	#endregion

	#region leaderboards
	[Theory]
	[InlineData(0, true)]
	[InlineData(5000, false)]
	public void ALoggedInSurvivalTopScoreIsSubmittedAndRanked(int best, bool submitted)
	{
		Other("ann", 2000);
		LogIn("pat");
		Profile.current.GetLevel(LevelType.Mine).score.highest = best;
		LevelManager.mode = GameMode.Survival;
		Score s = ScoreScreenOf(1234);

		ScoreScreen.Display();
		Assert.True(Opened());
		Assert.True(FramesUntil(() => Rows(s.board).Count > 0));

		List<string> expected = new List<string> { "#1 ann 2,000" };
		if (submitted) expected.Add("#2 pat 1,234 *");
		Assert.Equal(expected, Rows(s.board));
		Assert.True(Get<ActivateChildrenToggle>(s.board, "buttonsPanel").activated);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void ASubmitTheBackEndRefusesShowsItsErrorInTheWaitPanel()
	{
		LogIn("pat");
		Profile.globals.isOnline = true;
		PlayerInfo elsewhere;
		// A second login for pat makes the game's session refused, which the wait panel shows as
		// NOT_LOGGED_IN.
		GameServer.Login("pat", "pw", true, out elsewhere);
		GameObject wait = Make("LeaderboardWait");
		Make("content", wait);
		Add<ActivateChildrenToggle>(wait);
		UILabel label = Label(wait, "label");
		Add<LeaderboardWaitLinked>(wait, "label", label);
		LevelManager.mode = GameMode.Survival;
		Score s = ScoreScreenOf(1234);

		ScoreScreen.Display();
		Assert.True(FramesUntil(() => label.text.Contains(Localizer.GiveText("TGIAPI_ERROR_NOT_LOGGED_IN"))));
		Assert.True(Opened());
		Frames(30);
		Assert.Empty(Rows(s.board));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void AroundThePlayerOpensAtThePlayersRowAndTabsPickTheLevel()
	{
		// p1 to p79 score 2001 to 2079 and p80 to p120 score 80 to 120, so pat's 1234 ranks 80th
		// of 121.
		for (int i = 1; i <= 120; i++) Other("p" + i, i < 80 ? 2000 + i : i);
		LogIn("pat");
		int rank;
		// Mine on tab 0, Engineering on tab 2; pat is alone on the Engineering board.
		GameServer.AddScore(Profile.current.thePlayer.lordatixToken, "mine", 0, 1234, out rank);
		GameServer.AddScore(Profile.current.thePlayer.lordatixToken, "engineering", 2, 777, out rank);
		bool fetched = false;
		LeaderboardWait.GetLeaderboards(o => fetched = true);
		Assert.True(FramesUntil(() => fetched));
		LeaderboardScreenMain board = Board<LeaderboardScreenMain>(null);
		DialogPanel connect = Add<DialogPanel>(Make("SocialConnect"));
		Set(board, "socialConnect", connect);
		GameObject menu = Make("LeaderboardButton");
		Add<OpenLeaderboards>(menu, "leaderboardScreen", board);

		menu.SendMessage("OnOpenLeaderboard");
		Assert.True(FramesUntil(() => Rows(board).Count > 0));
		// The global view shows the top 100.
		Assert.Equal(100, Rows(board).Count);
		Assert.Equal("#1 p79 2,079", Rows(board)[0]);
		Assert.True(Get<TabCollection>(board, "tabCollection").activated);

		board.gameObject.SendMessage("OnRelativeToggle");
		// Around pat: ranks 30 to 121 make 92 rows, with pat at row 50 and the scroll bar at 50 /
		// 92.
		Assert.True(FramesUntil(() => Rows(board).Count == 92));
		Assert.Equal("#30 p50 2,050", Rows(board)[0]);
		Assert.Equal("#80 pat 1,234 *", Rows(board)[50]);
		Assert.Equal(50 / 92f, Get<UIScrollBar>(board, "scrollBar").scrollValue, 4);

		// Without a linked service the friends view asks to connect one instead.
		board.gameObject.SendMessage("OnGlobalToggle");
		Assert.Same(connect, DialogPanel.top);

		// Selecting tab 1 shows the Engineering board.
		board.SendMessage("OnSelect", 1);
		Assert.True(FramesUntil(() => Rows(board).Count == 1));
		Assert.Equal("#1 pat 777 *", Rows(board)[0]);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void TheFriendsViewShowsThePlayerAndFriendsAroundThePlayer()
	{
		// Sixty players at 2001 to 2060, ann at 3000 linked as "Ann" and pat at 1234 make 62 rows.
		for (int i = 1; i <= 60; i++) Other("p" + i, 2000 + i);
		Other("ann", 3000, "Ann");
		LogIn("pat", true);
		int rank;
		GameServer.AddScore(Profile.current.thePlayer.lordatixToken, "mine", 0, 1234, out rank);
		bool fetched = false;
		LeaderboardWait.GetLeaderboards(o => fetched = true);
		Assert.True(FramesUntil(() => fetched));
		Assert.True(SocialWidget.IsAnySocialLinked());
		LeaderboardScreen board = Board<LeaderboardScreen>(null);
		board.OnActivate();
		Assert.True(FramesUntil(() => Rows(board).Count == 62));

		board.gameObject.SendMessage("OnGlobalToggle");
		Assert.True(FramesUntil(() => Rows(board).Count == 2));
		// Names come from the linked accounts: "Friend" from the social sign-in and "Pat Player"
		// from the account created at login.
		Assert.Equal(new List<string> { "#1 Ann Friend 3,000", "#2 Pat Player 1,234 *" }, Rows(board));

		// The player is 62nd of everyone, but the friends board is fetched from its top.
		board.gameObject.SendMessage("OnRelativeToggle");
		Frames(5);
		Assert.Equal(new List<string> { "#1 Ann Friend 3,000", "#2 Pat Player 1,234 *" }, Rows(board));
		// Pat is at row 1 of 2, so the scroll bar sits at 1 / 2.
		Assert.Equal(0.5f, Get<UIScrollBar>(board, "scrollBar").scrollValue);
		Assert.Equal("Friends: around me", Get<UILabel>(board, "watermarkLabel").text);
		Assert.DoesNotContain("Error:", Log);
	}
	#endregion
}
