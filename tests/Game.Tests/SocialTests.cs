using System.Collections.Generic;
using System.Linq;
using TGIAPI;
using UnityEngine;
using Xunit;

/// <summary>Social link and Bust-A-Friend, on several accounts on the back-end stand-in.</summary>
public class SocialTests : Harness
{
	/// <summary>
	/// One password for every account, so a later Login with it can open a second session.
	/// </summary>
	const string PASSWORD = "secret1";

	#region Accounts
	/// <summary>Another person's account, linked to facebook on its own sign-in page.</summary>
	static PlayerInfo Friend(string user, string first, string last)
	{
		PlayerInfo tInfo;
		string tURL;
		GameServer.NewUser(user, user + "@mail.test", PASSWORD, first, last, null, null, out tInfo);
		GameServer.Token(tInfo.lordatixToken, "facebook", out tURL);
		// The friend's sign-in must return a redirect, or the link did not happen.
		Assert.NotNull(GameServer.SocialSignIn(tURL, first, last));
		return tInfo;
	}

	/// <summary>The player: an account made through the game, linked on the sign-in page unless told not to.</summary>
	static PlayerInfo Player(string user, bool link = true, bool owned = false)
	{
		AccountWait.CreateUser(user, user + "@mail.test", PASSWORD);
		// The account is created over several frames; wait until the profile holds this user.
		Assert.True(FramesUntil(() => Profile.current.thePlayer != null && Profile.current.thePlayer.username == user));
		if (link)
		{
			string tURL;
			GameServer.Token(instance.session, "facebook", out tURL);
			// The player's own sign-in result is not checked; link success shows in later asserts.
			GameServer.SocialSignIn(tURL, "Bob", "Ray");
		}
		if (owned)
		{
			GameServer.SetOwned(user, true);
			PurchaseWait.Authenticate();
			// Bust-A-Friend in Engineering unlocks only after the owned flag is seen through
			// authentication.
			Assert.True(FramesUntil(() => UnlockManager.IsUnlocked(LevelType.Engineering, GameMode.BustAFriend)));
		}
		return Profile.current.thePlayer;
	}

	/// <summary>A challenge from one account to another, sent to the back end in the sender's session.</summary>
	static void Challenge(PlayerInfo from, PlayerInfo to, LevelType world, int difficulty, int score, string brag, bool beaten)
	{
		Assert.True(GameServer.SendChallenge(from.lordatixToken, new TGIAPI.Challenge(from.userID, to.userID, null,
			(int)world, difficulty, score, brag, MessageStatus.UNREAD, null, beaten, 0, 0)).success);
	}

	static List<TGIAPI.Challenge> Inbox(PlayerInfo who)
	{
		List<TGIAPI.Challenge> tMessages;
		GameServer.Messages(who.lordatixToken, out tMessages);
		return tMessages;
	}
	#endregion

	#region Scene
	static UILabel Label(GameObject parent, string name = "Label")
	{
		return Make(name, parent).AddComponent<UILabel>();
	}

	static ActivateChildrenToggle Toggle(string name, GameObject parent = null)
	{
		ActivateChildrenToggle tToggle = Make(name, parent).AddComponent<ActivateChildrenToggle>();
		Make("Child", tToggle.gameObject);
		return tToggle;
	}

	static UITexture Texture(GameObject parent)
	{
		UITexture tTexture = Make("Texture", parent).AddComponent<UITexture>();
		tTexture.material = new Material();
		return tTexture;
	}

	FacebookWidget facebook;
	SocialDisconnect disconnect;
	SocialAppBrowser browser;
	SelectFriendScreen selectFriend;
	UIInput friendSearch;

	/// <summary>The main menu's social parts: the facebook button with its form, unlink panel and web view, and the friend list.</summary>
	void Menu()
	{
		SocialForm tForm = Add<SocialForm>(Make("SocialForm"));
		disconnect = Add<SocialDisconnect>(Make("SocialDisconnect"));
		facebook = Add<FacebookWidget>(Make("Facebook"), "form", tForm, "disconnect", disconnect, "glow", Texture(null));

		GameObject tBrowser = Make("SocialAppBrowser");
		tBrowser.AddComponent<UITexture>().material = new Material();
		tBrowser.AddComponent<MeshCollider>().sharedMesh = new Mesh();
		browser = Add<SocialAppBrowser>(tBrowser, "UICamera", Make("UICamera").AddComponent<Camera>(), "loading", Toggle("Loading"));

		GameObject tScreen = Make("SelectFriendScreen");
		GameObject tEntry = Make("Entry", Make("Grid", tScreen));
		SelectFriendEntry tMaster = Add<SelectFriendEntry>(tEntry, "image", Texture(tEntry), "name", Label(tEntry),
			"services", new[] { "f", "k", "t" }.Select(s => Make(s, tEntry).AddComponent<UIFilledSprite>()).ToArray());
		friendSearch = Make("Search", tScreen).AddComponent<UIInput>();
		// Submitting the search calls OnSearchEnter on the screen.
		friendSearch.eventReceiver = tScreen;
		friendSearch.functionName = "OnSearchEnter";
		selectFriend = Add<SelectFriendScreen>(tScreen, "masterEntry", tMaster, "selectCursor", Make("Cursor", tScreen).AddComponent<UIWidget>(),
			"searchBar", friendSearch, "continueButton", Toggle("Continue", tScreen), "scrollBar", Make("Bar", tScreen).AddComponent<UIScrollBar>());
	}

	/// <summary>What the menu fetches after a login: tokens, friends, challenges, then leaderboards.</summary>
	static void FetchSocialData()
	{
		Make("Requester").AddComponent<BustAFriendRequester>().GetAllSocialData();
		// Leaderboards come last in the fetch, so once any arrive the rest is in.
		Assert.True(FramesUntil(() => leaderBoards.leaderboards.Count > 0));
	}

	static List<T> Shown<T>(object screen) where T : Component
	{
		// The list keeps hidden entries too; only active ones count as shown.
		return Get<List<T>>(screen, "list").Where(e => e.gameObject.active).ToList();
	}

	static PurchasePopup Popup()
	{
		GameObject tPopup = Make("PurchasePopup");
		return Add<PurchasePopup>(tPopup, "backgroundTexture", Texture(tPopup), "priceLabel", Label(tPopup),
			"textures", Enumerable.Range(0, 5).Select(i => (UnityEngine.Texture)new Texture2D()).ToArray());
	}
	#endregion

	#region link and unlink
	[Fact]
	public void SocialButtonLinksInWebViewFetchesFriendsAndUnlinks()
	{
		Friend("ann", "Ann", "Lee");
		Player("bob", link: false);
		Menu();
		// A second web view of the same kind gives way to the first.
		Object.Instantiate(browser.gameObject);
		FetchSocialData();
		Assert.False(FacebookWidget.linked);
		Assert.Empty(instance.friends);

		// The person closes the sign-in page once with Escape and opens it again.
		facebook.gameObject.SendMessage("OnClick");
		Frames(2);
		Engine.HoldKey(KeyCode.Escape, true);
		// The key is released in finally so a failing frame does not leave Escape held for later
		// steps and tests.
		try { Frames(1); } finally { Engine.HoldKey(KeyCode.Escape, false); }
		Assert.False(DialogPanel.IsTop(browser));
		facebook.gameObject.SendMessage("OnClick");
		Frames(2);
		UWKView tView = Get<UWKView>(browser, "view");
		Assert.True(DialogPanel.IsTop(browser));
		// The web view opens the player's facebook sign-in URL.
		Assert.Equal(Profile.current.thePlayer.facebookToken, tView.mURL);

		// The person signs in on the page, which redirects back to the game.
		tView.LoadURL(GameServer.SocialSignIn(tView.mURL, "Bob", "Ray"));
		Assert.True(FramesUntil(() => instance.friends.Count == 1 && leaderBoards.leaderboards.Count > 0));
		Assert.True(FacebookWidget.linked);
		Assert.False(DialogPanel.IsTop(browser));
		Assert.Equal("Ann Lee", instance.friends[0].Name);
		Assert.Single(Get<List<SelectFriendEntry>>(selectFriend, "list"));
		// A second web view exists, yet the log shows exactly one friend fetch after linking.
		Assert.Single(Log.Split("Getting Friends").Skip(1));

		facebook.gameObject.SendMessage("OnClick");
		Assert.True(DialogPanel.IsTop(disconnect));
		disconnect.gameObject.SendMessage("OnSubmit");
		Assert.True(FramesUntil(() => !FacebookWidget.linked));
		Assert.False(DialogPanel.IsTop(disconnect));
		// After unlinking, the token is again a sign-in URL for facebook.
		Assert.Contains("state=facebook", Profile.current.thePlayer.facebookToken);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void LinkedPlayerWithoutFriendsAsksOnceMoreSoAFriendLinkingMeanwhileIsFound()
	{
		Player("bob");
		Menu();
		Make("Requester").AddComponent<BustAFriendRequester>().GetAllSocialData();
		// 150 frames: long enough for the first friend request to finish and leave the state
		// waiting to ask again.
		Frames(5 * 30);
		Assert.True(FacebookWidget.linked);
		Assert.Equal(SocialState.PersistRequest, LinkedWidget<SocialState, SocialWidget>.state);
		Assert.Empty(leaderBoards.leaderboards);

		Friend("ann", "Ann", "Lee");
		// 360 frames allowed for the repeated request to pick up the friend linked meanwhile.
		Assert.True(FramesUntil(() => leaderBoards.leaderboards.Count > 0, 12 * 30));
		Assert.Equal("Ann Lee", instance.friends.Single().Name);
		Assert.DoesNotContain("Error:", Log);
	}
	#endregion

	#region pick a friend
	[Fact]
	public void SelectFriendScreenFindsFriendsByNameAndSelectsOne()
	{
		Friend("ann", "Ann", "Lee");
		Friend("andy", "Andy", "Moe");
		PlayerInfo tBea = Friend("bea", "Bea", "Kay");
		Player("bob", owned: true);
		Menu();
		FetchSocialData();

		selectFriend.OnActivate();
		Assert.Equal(new[] { "Andy Moe", "Ann Lee", "Bea Kay" }, Shown<SelectFriendEntry>(selectFriend).Select(e => e.friend.Name));
		// The newline submits the search, which clears the field; "AN" matches first names by
		// prefix, whatever the case.
		friendSearch.SendMessage("OnInput", "AN\n");
		Assert.Equal(new[] { "Andy Moe", "Ann Lee" }, Shown<SelectFriendEntry>(selectFriend).Select(e => e.friend.Name));
		Assert.Equal("", friendSearch.text);
		// A query with a space matches across first and last name.
		friendSearch.SendMessage("OnInput", "bea k\n");
		SelectFriendEntry tEntry = Shown<SelectFriendEntry>(selectFriend).Single();
		tEntry.gameObject.SendMessage("OnClick");

		LevelManager.mode = GameMode.BustAFriend;
		Add<WorldSelectButton>(Make("Mine"), "levelName", LevelManager.MINE, "selectFriend", selectFriend).OnClick();
		Frames(1);
		Assert.Equal(LevelManager.MINE, Application.loadedLevelName);
		// The one friend picked sits in slot 0.
		Assert.Equal(0, BustAFriendManager.selectedFriends.Keys.Single());
		Assert.Equal(tBea.userID, BustAFriendManager.selectedFriends.Values[0].ID);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void NameTreeFindsByPrefixIgnoringCase()
	{
		StringPermutationTree<string> tTree = new StringPermutationTree<string>();
		tTree.Add("Ann Lee", "ann");
		tTree.Add("Andy Moe", "andy");
		tTree.Add("Ann", "ann2");
		tTree.Add("Bea Kay", "bea");
		// An entry added with the flag set is found only by lookups that pass the flag too (see
		// the "zed" asserts).
		tTree.Add("Zed", "zed", true);

		// Prefix lookup ignores case and yields "andy", "ann2", "ann" in this order.
		Assert.Equal(new[] { "andy", "ann2", "ann" }, tTree.GetDataInChildren("AN"));
		// GetData matches the whole key only: "ann" finds the key "Ann" but not "Ann Lee", and
		// "an" finds nothing.
		Assert.Equal(new[] { "ann2" }, tTree.GetData("ann"));
		Assert.Empty(tTree.GetData("an"));
		Assert.Empty(tTree.GetDataInChildren("anx"));
		Assert.Empty(tTree.GetDataInChildren("zed"));
		Assert.Equal(new[] { "zed" }, tTree.GetDataInChildren("Z", true));
		// With no prefix, all five entries come back, flagged one included.
		Assert.Equal(5, tTree.GetDataInChildren().Count);
	}
	#endregion

	#region challenge inbox
	BustAFriendScreen inbox;
	UIInput inboxSearch;

	void InboxScreen(PurchasePopup popup)
	{
		GameObject tScreen = Make("BustAFriendScreen");
		GameObject tEntry = Make("Entry", Make("Grid", tScreen));
		BustAFriendEntry tMaster = Add<BustAFriendEntry>(tEntry, "image", Texture(tEntry), "nameLabel", Label(tEntry),
			"scoreLabel", Label(tEntry), "worldLabel", Label(tEntry), "difficultyLabel", Label(tEntry), "tauntLabel", Label(tEntry),
			"challengeRestriction", popup, "newChallengePanel", Make("New", tEntry));
		inboxSearch = Make("Search", tScreen).AddComponent<UIInput>();
		inboxSearch.eventReceiver = tScreen;
		inboxSearch.functionName = "OnSearchEnter";
		inbox = Add<BustAFriendScreen>(tScreen, "masterEntry", tMaster, "searchBar", inboxSearch);
		// This must follow FetchSocialData, since the entries are built from the challenges
		// already fetched.
		inbox.OnActivate();
	}

	static string[] Senders(List<BustAFriendEntry> entries)
	{
		return entries.Select(e => Get<TGIAPI.Challenge>(e, "challenge").username).ToArray();
	}

	[Fact]
	public void InboxListsSearchesSortsAndPlaysAChallenge()
	{
		PlayerInfo tAnn = Friend("ann", "Ann", "Lee");
		PlayerInfo tAndy = Friend("andy", "Andy", "Moe");
		PlayerInfo tBob = Player("bob", owned: true);
		Challenge(tAnn, tBob, LevelType.Engineering, 1, 500, "Beat that!", true);
		Challenge(tAndy, tBob, LevelType.Mine, 0, 900, "Too easy.", true);
		Challenge(tAndy, tBob, LevelType.Mine, 0, 100, null, false);
		Menu();
		FetchSocialData();
		InboxScreen(Popup());

		List<BustAFriendEntry> tShown = Shown<BustAFriendEntry>(inbox);
		// Three challenges were sent but the inbox lists two entries.
		Assert.Equal(2, tShown.Count);
		// Sending the same column twice reverses the order.
		inbox.SendMessage("OnSort", 2);
		Assert.Equal(new[] { "ann", "andy" }, Senders(Shown<BustAFriendEntry>(inbox)));
		inbox.SendMessage("OnSort", 2);
		Assert.Equal(new[] { "andy", "ann" }, Senders(Shown<BustAFriendEntry>(inbox)));
		// The name column (0) sorts by the shown name.
		inbox.SendMessage("OnSort", (object)0);
		Assert.Equal(new[] { "andy", "ann" }, Senders(Shown<BustAFriendEntry>(inbox)));
		inbox.SendMessage("OnSort", (object)0);
		Assert.Equal(new[] { "ann", "andy" }, Senders(Shown<BustAFriendEntry>(inbox)));
		inboxSearch.SendMessage("OnInput", "ann\n");
		BustAFriendEntry tEntry = Shown<BustAFriendEntry>(inbox).Single();
		// The taunt is shown wrapped in quotes.
		Assert.Equal("\"Beat that!\"", Get<UILabel>(tEntry, "tauntLabel").text);

		tEntry.gameObject.SendMessage("OnContinue");
		Frames(2);
		Assert.Equal(LevelManager.ENGINEERING, Application.loadedLevelName);
		// Playing a challenge marks it read on the back end.
		Assert.Equal(MessageStatus.READ, Inbox(tBob).Single(m => m.fromuser == tAnn.userID).status);
		// Difficulty 1 and score 500 come from Ann's challenge.
		Assert.Equal(1, Profile.current.difficulty);
		Assert.Equal(500f, Make("Kovo").AddComponent<KovoScore>().highScore);
		Assert.Equal(tAnn.userID, BustAFriendManager.selectedFriends.Values.Single().ID);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void ChallengeInLockedWorldOpensPurchasePopupAndStaysUnread()
	{
		PlayerInfo tAnn = Friend("ann", "Ann", "Lee");
		PlayerInfo tBob = Player("bob");
		Challenge(tAnn, tBob, LevelType.Mine, 0, 500, "Beat that!", true);
		Menu();
		FetchSocialData();
		// Cleared first so the empty check below proves that opening the locked challenge adds
		// nobody.
		BustAFriendManager.ClearSelectedFriends();
		PurchasePopup tPopup = Popup();
		InboxScreen(tPopup);

		Shown<BustAFriendEntry>(inbox).Single().gameObject.SendMessage("OnContinue");
		Frames(2);
		Assert.True(DialogPanel.IsTop(tPopup));
		// The scene does not change while the world is locked.
		Assert.Equal("Test", Application.loadedLevelName);
		// The challenge stays unread because it was never played.
		Assert.Equal(MessageStatus.UNREAD, Inbox(tBob).Single().status);
		Assert.Empty(BustAFriendManager.selectedFriends);
		Assert.DoesNotContain("Error:", Log);
	}
	#endregion

	#region challenge friends, taunt, score cards
	ChallengeWinForm winForm;
	UIInput taunt;

	/// <summary>The end of a Bust-A-Friend run scoring pScore: the runner's score and the score screen with its taunt form.</summary>
	void RunEnds(float pScore)
	{
		GameObject tKovo = Make("Kovo");
		// The runner is found by the "Player" tag.
		tKovo.tag = "Player";
		tKovo.AddComponent<QuestHandler>();
		KovoScore tScore = tKovo.AddComponent<KovoScore>();
		// The finder's own Awake looks up every part of the runner; only the score is built here.
		tKovo.active = false;
		KovoFinder.instance = tKovo.AddComponent<KovoFinder>();
		// The score is set only after KovoFinder.instance points at this runner.
		tScore.SetScore(pScore);

		GameObject tForm = Make("ChallengeWinForm");
		taunt = Make("Taunt", tForm).AddComponent<UIInput>();
		taunt.eventReceiver = tForm;
		winForm = Add<ChallengeWinForm>(tForm, "inputs", new[] { taunt }, "errors", new[] { Label(tForm) },
			"templateTaunts", Make("Taunts", tForm).AddComponent<UIPopupList>(), "templateCheckbox", Make("T", tForm).AddComponent<UICheckbox>(),
			"customCheckbox", Make("C", tForm).AddComponent<UICheckbox>(), "facebookCheckbox", Make("F", tForm).AddComponent<UICheckbox>(),
			"challengeWait", Toggle("Wait", tForm), "timeTrigger", Make("Feedback").AddComponent<TimeTrigger>());

		GameObject tCheevo = Make("CheevoWindow");
		tCheevo.tag = "CheevoWindow";
		Label(tCheevo, "Title");
		Label(tCheevo, "Desc");
		Texture(tCheevo);
		tCheevo.AddComponent<CheevoPop>();
		Make("AchievementPopup Panel");

		GameObject tScreen = Make("ScoreScreen");
		// The score screen opens the win form through the "OpenChallengeWin" group, which sends
		// OnActivate to it.
		Add<SendMessageToTargets>(tScreen, "groupName", "OpenChallengeWin", "messageName", "OnActivate",
			"targetObjects", new List<GameObject> { tForm });
		Add<ScoreScreen>(tScreen, "quest", Make("Quest", tScreen).AddComponent<ScoreScreen_Quest>(), "purchasePopup", Popup(),
			"challengeFriends", Add<ChallengeFriends>(Make("ChallengeFriends"), "offlinePanel", Toggle("Offline"),
				"challengesPanel", Toggle("Challenges"), "socialPanel", Toggle("Social")));
		ScoreScreen.Display();
	}

	/// <summary>The score screen's panel of two friends to challenge, with its collider.</summary>
	static ChallengeFriends ChallengeFriendsPanel(ScoreCardScreen pCards, out ChallengeFriendsEntry[] pEntries)
	{
		ActivateChildrenToggle tPanel = Toggle("Challenges");
		pEntries = Enumerable.Range(0, 2).Select(i =>
		{
			GameObject tEntry = Make("Entry", tPanel.gameObject);
			return Add<ChallengeFriendsEntry>(tEntry, "scoreLabel", Label(tEntry), "nameLabel", Label(tEntry), "image", Texture(tEntry),
				"newChallengePanel", Make("New", tEntry), "challengeThemPanel", Make("Them", tEntry), "scorePanel", Make("Score", tEntry));
		}).ToArray();
		GameObject tObject = Make("ChallengeFriends");
		// The collider is what the tests watch to see whether a fetch is running.
		tObject.AddComponent<BoxCollider>();
		return Add<ChallengeFriends>(tObject, "entries", pEntries, "offlinePanel", Toggle("Offline"),
			"challengesPanel", tPanel, "socialPanel", Toggle("Social"), "scoreCardScreen", pCards);
	}

	[Fact]
	public void APlayerWithoutFriendsGetsTheFriendScreensEmptyAndAFailedFetchFreesThePanel()
	{
		Player("bob");
		Menu();
		selectFriend.OnActivate();
		Assert.Empty(Shown<SelectFriendEntry>(selectFriend));
		// After the one retry, challenges and boards come though no friend does.
		FetchSocialData();

		ChallengeFriendsEntry[] tEntries;
		// No score card screen: only the friend panel is exercised here.
		ChallengeFriends tFriends = ChallengeFriendsPanel(null, out tEntries);
		tFriends.Activate(true);
		// Activation disables the collider at once, before any frame passes.
		Assert.False(tFriends.collider.enabled);
		// Up to 450 frames; the collider stays off while the fetch runs and comes back once it
		// ends.
		Assert.True(FramesUntil(() => Get<ActivateChildrenToggle>(tFriends, "challengesPanel").activated && tFriends.collider.enabled, 15 * 30));
		Assert.Equal(SocialState.FriendsSuccess, LinkedWidget<SocialState, SocialWidget>.state);
		// With no friend, the entry's name label stays hidden.
		Assert.False(Get<UILabel>(tEntries[0], "nameLabel").enabled);

		// The player logs in elsewhere, so this session's fetch fails.
		PlayerInfo tElsewhere;
		GameServer.Login("bob", PASSWORD, true, out tElsewhere);
		tFriends.Activate(true);
		Assert.False(tFriends.collider.enabled);
		// The collider is freed even when the fetch fails, so the panel cannot stay blocked.
		Assert.True(FramesUntil(() => tFriends.collider.enabled, 15 * 30));
		Assert.Equal(SocialState.FriendsFailure, LinkedWidget<SocialState, SocialWidget>.state);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void ChallengeFriendsPlaysAChallengeThenTheWinSendsATauntAndDeletesIt()
	{
		PlayerInfo tAnn = Friend("ann", "Ann", "Lee");
		PlayerInfo tAndy = Friend("andy", "Andy", "Moe");
		PlayerInfo tBob = Player("bob", owned: true);
		Challenge(tAnn, tBob, LevelType.Mine, 1, 500, "Beat that!", true);
		Challenge(tAndy, tBob, LevelType.Mine, 0, 300, null, false);
		Profile.globals.isOnline = true;
		Menu();
		FetchSocialData();

		// After a run, the score screen offers the challenges received and other friends to challenge.
		LevelManager.mode = GameMode.BustAFriend;
		GameObject tCards = Make("ScoreCardScreen");
		GameObject tCard = Make("Card", Make("Grid", tCards));
		ScoreCardScreen tCardScreen = Add<ScoreCardScreen>(tCards, "masterEntry", Add<ScoreCardEntry>(tCard, "label", Label(tCard)), "label", Label(tCards));
		ChallengeFriendsEntry[] tEntries;
		ChallengeFriends tFriends = ChallengeFriendsPanel(tCardScreen, out tEntries);
		ActivateChildrenToggle tPanel = Get<ActivateChildrenToggle>(tFriends, "challengesPanel");
		tFriends.Activate(true);
		Assert.True(FramesUntil(() => tPanel.activated));
		// On the score screen, first and last name sit on two lines.
		Assert.Equal("Ann\nLee", Get<UILabel>(tEntries[0], "nameLabel").text);
		// Ann's unplayed challenge shows the new-challenge panel; Andy's shows the panel for
		// challenging him back.
		Assert.True(Get<GameObject>(tEntries[0], "newChallengePanel").active);
		Assert.Equal("Andy\nMoe", Get<UILabel>(tEntries[1], "nameLabel").text);
		Assert.True(Get<GameObject>(tEntries[1], "challengeThemPanel").active);
		// One score card per challenge received, in the order sent; beaten and not beaten read
		// differently.
		Assert.Equal(new[] { "Ann Lee beat your score with 500 in Mine!", "Andy Moe scored 300 in Mine and did not beat you." },
			Shown<ScoreCardEntry>(tCardScreen).Select(c => Get<UILabel>(c, "label").text));

		tEntries[0].gameObject.SendMessage("OnClick");
		Frames(2);
		Assert.Equal(LevelManager.MINE, Application.loadedLevelName);

		// The run beats Ann's 500: a custom taunt goes to her and her challenge is deleted.
		RunEnds(800);
		Assert.True(FramesUntil(() => DialogPanel.IsTop(winForm)));
		winForm.gameObject.SendMessage("OnCustomInputSelect");
		taunt.SendMessage("OnInput", "Catch me if you can, Ann.\n");
		Assert.True(FramesUntil(() => !DialogPanel.IsTop(winForm)));
		TGIAPI.Challenge tSent = Inbox(tAnn).Single();
		// The taunt goes out as a new challenge from Bob with the winning score, marked beaten.
		Assert.Equal(new object[] { tBob.userID, 800, true, "Catch me if you can, Ann." }, new object[] { tSent.fromuser, tSent.score, tSent.beaten, tSent.brag });
		// The challenge that was beaten is removed from Bob's inbox.
		Assert.DoesNotContain(Inbox(tBob), m => m.fromuser == tAnn.userID);
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>A Bust-A-Friend run in the Mine against the friend's score, as a friend's entry starts it.</summary>
	void ChallengeRun(PlayerInfo pFriend, int pScore)
	{
		LevelManager.mode = GameMode.BustAFriend;
		BustAFriendManager.ClearSelectedFriends();
		// Slot for the friend with the score to beat, as a friend's entry sets it up.
		BustAFriendManager.AddSelectedFriend(pFriend.userID, pScore);
		LevelManager.GotoLevel(LevelType.Mine, true);
		Frames(1);
	}

	[Fact]
	public void EqualScoreDoesNotBeatAndIsReportedAtOnce()
	{
		PlayerInfo tAnn = Friend("ann", "Ann", "Lee");
		PlayerInfo tBob = Player("bob", owned: true);
		Profile.globals.isOnline = true;
		Menu();
		FetchSocialData();
		ChallengeRun(tAnn, 500);

		RunEnds(500);
		Frames(2);
		// Matching the score exactly, 500 against 500, does not count as beating it, so no taunt
		// form opens and the plain result goes out with no brag.
		Assert.False(BustAFriendManager.beaten);
		Assert.Empty(BustAFriendManager.beatChallenges);
		TGIAPI.Challenge tSent = Inbox(tAnn).Single();
		Assert.Equal(new object[] { tBob.userID, 500, false, null }, new object[] { tSent.fromuser, tSent.score, tSent.beaten, tSent.brag });
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void ACopyNotOwnedPlaysAFriendsMineChallengeAndTauntsAfterTheWin()
	{
		PlayerInfo tAnn = Friend("ann", "Ann", "Lee");
		Player("bob");
		Profile.globals.isOnline = true;
		Menu();
		FetchSocialData();
		ChallengeRun(tAnn, 500);
		Assert.Equal(LevelManager.MINE, Application.loadedLevelName);

		// The win form opens under the sales pitch; the player closes the pitch.
		RunEnds(800);
		// When the copy is not owned, the purchase popup sits above the win form; the form is
		// reachable only after it closes.
		Assert.True(FramesUntil(() => DialogPanel.top is PurchasePopup && DialogPanel.Contains<ChallengeWinForm>()));
		DialogPanel.top.gameObject.SendMessage("OnDeactivate");
		Assert.True(FramesUntil(() => DialogPanel.IsTop(winForm)));
		winForm.gameObject.SendMessage("OnCustomInputSelect");
		taunt.SendMessage("OnInput", "Catch me.\n");
		Assert.True(FramesUntil(() => Inbox(tAnn).Count == 1));
		TGIAPI.Challenge tSent = Inbox(tAnn).Single();
		Assert.Equal(new object[] { 800, true, "Catch me." }, new object[] { tSent.score, tSent.beaten, tSent.brag });
		// Closing the popup does not leave the scene.
		Assert.Equal(LevelManager.MINE, Application.loadedLevelName);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void TauntOverSeventyCharactersIsRefused()
	{
		PlayerInfo tAnn = Friend("ann", "Ann", "Lee");
		Player("bob", owned: true);
		Profile.globals.isOnline = true;
		Menu();
		FetchSocialData();
		ChallengeRun(tAnn, 0);

		RunEnds(100);
		Assert.True(FramesUntil(() => DialogPanel.IsTop(winForm)));
		winForm.gameObject.SendMessage("OnCustomInputSelect");
		// One character past the limit: the form shows its error and nothing reaches the back end.
		taunt.SendMessage("OnInput", new string('x', 71) + "\n");
		Frames(3);
		Assert.True(Get<UILabel[]>(winForm, "errors")[0].enabled);
		Assert.Empty(Inbox(tAnn));

		// Backspace drops one of the 71 characters, leaving 70, which is at the limit and goes
		// through.
		taunt.SendMessage("OnInput", "\b\n");
		Assert.True(FramesUntil(() => Inbox(tAnn).Count == 1));
		Assert.Equal(70, Inbox(tAnn).Single().brag.Length);
		Assert.DoesNotContain("Error:", Log);
	}
	#endregion
}
