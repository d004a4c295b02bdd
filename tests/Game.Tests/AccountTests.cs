using System.IO;
using TGIAPI;
using UnityEngine;
using Xunit;

/// <summary>Accounts and wait panels against the back-end stand-in.</summary>
public class AccountTests : Harness
{
	readonly UILabel mWaitLabel;
	readonly ActivateChildrenToggle mWaitPanel;

	public AccountTests()
	{
		// The account flows below run against the back end, so the game is marked online before
		// any panel is made.
		Profile.globals.isOnline = true;
		// The account wait panel: its label shows the states; LinkedWait opens and closes it.
		GameObject panel = Make("Account Wait Panel");
		mWaitLabel = Add<UILabel>(Make("Label", panel));
		mWaitPanel = Add<ActivateChildrenToggle>(panel);
		// The label is bound through its "label" field; mWaitPanel.activated shows whether this
		// panel is open.
		Add<AccountWaitLinked>(panel, "label", mWaitLabel);
	}

	/// <summary>Types the texts into the form's fields and sends the submit message, as its button does.</summary>
	static void Submit(InputForm form, params string[] texts)
	{
		UIInput[] inputs = Get<UIInput[]>(form, "inputs");
		// Inputs are filled from index 0 in order; any input past the given texts keeps its old
		// text.
		for (int i = 0; i < texts.Length; i++) inputs[i].text = texts[i];
		form.gameObject.SendMessage("OnSubmit");
	}

	static UIInput Input(InputForm form, int index) { return Get<UIInput[]>(form, "inputs")[index]; }

	static UILabel Error(InputForm form, int index) { return Get<UILabel[]>(form, "errors")[index]; }

	/// <summary>Another wait panel's linked label, on a panel its states open and close.</summary>
	static UILabel Linked<T>() where T : Component
	{
		GameObject panel = Make(typeof(T).Name);
		UILabel label = Add<UILabel>(Make("Label", panel));
		Add<ActivateChildrenToggle>(panel);
		Add<T>(panel, "label", label);
		return label;
	}

	/// <summary>
	/// Error texts on the wait labels are compared against exactly this markup, including the
	/// newline before the closing tag.
	/// </summary>
	static string Red(string text) { return "[FF0000]" + text + "\n[-]"; }

	static void NewAccount(string name, string password)
	{
		PlayerInfo player;
		Assert.True(GameServer.NewUser(name, name + "@mail.example", password, null, null, null, null, out player).success);
	}

	static bool CanLogin(string name, string password)
	{
		PlayerInfo player;
		return GameServer.Login(name, password, false, out player).success;
	}

	/// <summary>A parent panel opened, then the form opened over it, as the menu buttons do.</summary>
	static DialogPanel OpenOver(DialogPanel form)
	{
		DialogPanel parent = Add<DialogPanel>(Make("Account Panel"));
		// The parent is opened first so the form is pushed over it; after this the form is
		// DialogPanel.top.
		parent.OnActivate();
		form.OnActivate();
		return parent;
	}

	#region create an account
	[Fact]
	public void CreateAccountLogsInThenReservesOrSubmitsSerial()
	{
		UIInput serial = Add<UIInput>(Make("Serial"));
		UILabel purchase = Add<UILabel>(Make("Purchase Label"));
		Add<PurchaseWaitLinkedAuthenticate>(Make("Purchase Wait Panel"), "label", purchase);
		// Inputs are 0 username, 1 e-mail, 2 its confirmation, 3 password, 4 its confirmation;
		// emailMatch makes the form compare 1 and 2.
		CreateAccountForm form = Form<CreateAccountForm>(5, "mSerialKey", serial, "emailMatch", true);

		Submit(form, "bob", "bob@mail.example", "bob@mail.example", "abcde", "abcde");
		// A cleared username shows the form was accepted and sent.
		Assert.Equal("", Input(form, 0).text);
		Assert.Equal("Updating your account...", mWaitLabel.text);
		Assert.True(FramesUntil(() => Profile.globals.purchaseHTMLSource != null));
		Assert.Contains("data-sku='BNRFULL'", Profile.globals.purchaseHTMLSource);
		Assert.True(LoginWidget.state);
		Assert.Equal("bob", Profile.current.thePlayer.username);
		Assert.NotNull(Profile.current.thePlayer.facebookToken);
		Assert.True(CanLogin("bob", "abcde"));

		serial.text = "AAAA-BBBB-CCCC";
		Submit(form, "carol", "carol@mail.example", "carol@mail.example", "hunter22", "hunter22");
		// The account is made and logged in even though the serial fails; the bad serial is only
		// reported on the purchase label and then cleared.
		Assert.True(FramesUntil(() => purchase.text == Red("The serial key is not valid.")));
		Assert.Equal("", serial.text);
		Assert.Equal("carol", Profile.current.thePlayer.username);
		Assert.False(PurchaseWidget.state);

		// "BOB" differs from "bob" only in case and is still refused, and the logged-in player
		// stays carol.
		Submit(form, "BOB", "bob2@mail.example", "bob2@mail.example", "abcde", "abcde");
		Assert.True(FramesUntil(() => mWaitLabel.text == Red("That username is taken.")));
		Assert.Equal("carol", Profile.current.thePlayer.username);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void CreateAccountChecksShowTheirErrorsAndSendNothing()
	{
		CreateAccountForm form = Form<CreateAccountForm>(5, "emailMatch", true);

		// Every field fails its own check at once, so all five errors are shown together.
		Submit(form, "JaldaNixGuest7", "bob@mail", "bob@mail.example", "abcd", "abcde");
		Assert.Equal(Localizer.GiveText("UI_MAINMENU_INVALIDUSERNAME"), Error(form, 0).text);
		Assert.Equal("That is not a valid e-mail address.", Error(form, 1).text);
		Assert.Equal("Does not match.", Error(form, 2).text);
		Assert.Equal(Localizer.GiveText("UI_MAINMENU_INVALIDPASSWORD"), Error(form, 3).text);
		Assert.Equal("Does not match.", Error(form, 4).text);
		for (int i = 0; i < 5; i++) Assert.True(Error(form, i).enabled);
		// Mismatched confirmations are emptied while the username is kept for correction.
		Assert.Equal("", Input(form, 2).text);
		Assert.Equal("", Input(form, 4).text);
		Assert.Equal("JaldaNixGuest7", Input(form, 0).text);

		// Longest password, a dotted address; the empty confirmations are reported by the empty check.
		Submit(form, "bob", "b.o-b@mail.example.com", "", new string('p', 42), "");
		Assert.False(Error(form, 0).enabled);
		Assert.False(Error(form, 1).enabled);
		Assert.Equal(Localizer.GiveText("UI_MAINMENU_NOEMAIL"), Error(form, 2).text);
		Assert.True(Error(form, 2).enabled);
		Assert.False(Error(form, 3).enabled);
		Assert.Equal(Localizer.GiveText("UI_MAINMENU_NOPASSWORD"), Error(form, 4).text);
		Assert.True(Error(form, 4).enabled);

		Submit(form, "bob", "bob@mail.example", "bob@mail.example", new string('p', 43), new string('p', 43));
		Assert.True(Error(form, 3).enabled);

		// A few frames with no wait object and no login prove the refused submits sent nothing.
		Frames(3);
		Assert.Null(GameObject.Find("Wait"));
		Assert.False(LoginWidget.state);
		Assert.False(CanLogin("bob", "hunter22"));
	}
	#endregion

	#region log in, remember me, log out
	[Fact]
	public void LoginRememberedThenLogoutAndNextMenuIntroLogsInAgain()
	{
		NewAccount("alice", "secret1");
		GameServer.SetOwned("alice", true);
		UILabel name = Add<UILabel>(Make("Username"));
		Add<LoginPanelUsername>(Make("Login Panel"), "label", name,
			"loggedInObjects", new ActivateChildrenToggle[0], "loggedOutObjects", new ActivateChildrenToggle[0]);
		Add<SelectFriendScreen>(Make("Select Friend Screen"));
		UILabel social = Linked<SocialWaitLinked>(), challenge = Linked<ChallengeWaitLinkedText>(), board = Linked<LeaderboardWaitLinked>();
		UICheckbox remember = Add<UICheckbox>(Make("Remember"));
		LoginForm form = Form<LoginForm>(2, "lazyLoginCheckbox", remember);
		// The remember checkbox starts checked.
		Assert.True(remember.isChecked);

		Submit(form, "alice", "secret1");
		Assert.Equal(Localizer.GiveText("UI_ACCOUNT_WAIT_LOGINRETRIEVE"), mWaitLabel.text);
		Assert.True(mWaitPanel.activated);
		Assert.True(FramesUntil(() => LoginWidget.state));
		Assert.Equal("alice", name.text);
		Assert.Equal(Localizer.GiveText("UI_ACCOUNT_WAIT_LOGINSUCCESSFUL"), mWaitLabel.text);
		// The purchase check, then the social data: tokens, friends, challenges, leaderboards.
		Assert.True(FramesUntil(() => PurchaseWidget.state && TGIAPI.leaderBoards.leaderboards.Count > 0));
		Assert.Equal(Localizer.GiveText("UI_SOCIAL_WAIT_TOKENSSUCCESSFUL"), social.text);
		Assert.Equal(Localizer.GiveText("UI_CHALLENGE_WAIT_RECEIVESUCCESSFUL"), challenge.text);
		Assert.Equal(Localizer.GiveText("UI_LEADERBOARD_WAIT_BOARDSUCCESSFUL"), board.text);
		Assert.True(Get<bool>(typeof(UnlockManager), "mIsPurchased"));
		Assert.NotNull(Profile.current.thePlayer.facebookToken);
		// A successful remembered login stores the username as the profile to log in at the next
		// start.
		Assert.Equal("alice", Profile.globals.lazyLoginProfile);

		LogoutForm logout = Add<LogoutForm>(Make("Logout Panel"));
		OpenOver(logout);
		logout.gameObject.SendMessage("OnSubmit");
		Assert.Equal(Localizer.GiveText("UI_ACCOUNT_WAIT_LOGOUTRETRIEVE"), mWaitLabel.text);
		Assert.True(FramesUntil(() => !LoginWidget.state));
		Assert.False(PurchaseWidget.state);
		Assert.True(FramesUntil(() => DialogPanel.top == null));
		Assert.False(mWaitPanel.activated);

		// The next menu intro keeps the remembered profile and logs its player in again.
		ProfileData kept = Profile.current;
		// Reset so the intro behaves as at program start, where the remembered login is tried.
		Set(typeof(Skip), "hasPlayedBefore", false);
		Application.LoadLevel("MainMenu_SA");
		Add<Skip>(Make("Skip"));
		Assert.True(FramesUntil(() => LoginWidget.state));
		Assert.Same(kept, Profile.current);
		Assert.Equal("alice", Profile.current.thePlayer.username);
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>The program started again on the same data, to its menu intro; true when that logs the
	/// player in.</summary>
	static bool RestartToMenuIntro()
	{
		Restart();
		Application.LoadLevel("MainMenu_SA");
		Add<Skip>(Make("Skip"));
		return FramesUntil(() => LoginWidget.state);
	}

	[Fact]
	public void RememberedLoginSurvivesARestart_AlsoAfterAUsernameChange()
	{
		NewAccount("alice", "secret1");
		Submit(Form<LoginForm>(2, "lazyLoginCheckbox", Add<UICheckbox>(Make("Remember"))), "alice", "secret1");
		Assert.True(FramesUntil(() => LoginWidget.state));
		Profile.current.difficulty = 2;
		// Exit is sent so the profile, with its changed difficulty, is saved before the restart
		// reads it.
		Make("Exit").AddComponent<Exit>().gameObject.SendMessage("OnExit");
		Frames(1);

		Assert.True(RestartToMenuIntro());
		Assert.Equal("alice", Profile.current.thePlayer.username);
		Assert.Equal(2, Profile.current.difficulty);

		UIInput current = Add<UIInput>(Make("Current Password"));
		UILabel name = Add<UILabel>(Make("Username"));
		UpdateAccountForm form = Form<UpdateAccountForm>(6, "currentPasswordInput", current,
			"currentPasswordError", Add<UILabel>(Make("Current Password Error")), "submitButton", Make("Submit"), "usernameLabel", name);
		OpenOver(form);
		current.text = "secret1";
		// Two texts: the new username and its confirmation; the other fields stay empty.
		Submit(form, "bob", "bob");
		Assert.True(FramesUntil(() => name.text == "bob"));

		Assert.True(RestartToMenuIntro());
		Assert.Equal("bob", Profile.current.thePlayer.username);
		Assert.Equal(2, Profile.current.difficulty);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void WrongPasswordShowsTheServerErrorAndKeepsTheRememberedChoice()
	{
		NewAccount("alice", "secret1");
		UICheckbox remember = Add<UICheckbox>(Make("Remember"));
		LoginForm form = Form<LoginForm>(2, "lazyLoginCheckbox", remember);
		// Unchecked before a failed login: the profile's remember flag stays on and no remembered
		// profile is stored.
		remember.isChecked = false;

		Submit(form, "alice", "secret2");
		Frames(2);
		Assert.Equal(Red("Unknown username or wrong password."), mWaitLabel.text);
		Assert.False(LoginWidget.state);
		Assert.True(Profile.current.lazyLogin);
		Assert.Null(Profile.globals.lazyLoginProfile);
		Assert.True(FramesUntil(() => !mWaitPanel.activated));
	}
	#endregion

	#region recover a password, update the account
	[Fact]
	public void PasswordRetrieveByKnownAndUnknownEmail()
	{
		NewAccount("alice", "secret1");
		PasswordRetrieveForm form = Form<PasswordRetrieveForm>(1);
		DialogPanel parent = OpenOver(form);

		// The address is given in capitals and still matches the account.
		Submit(form, "ALICE@mail.example");
		Assert.Equal("Sending your password...", mWaitLabel.text);
		// The input is hidden while the request waits; after a failure it is shown again and the
		// form stays on top.
		Assert.Null(GameObject.Find("Input0"));
		Assert.True(FramesUntil(() => mWaitLabel.text == Localizer.GiveText("UI_ACCOUNT_WAIT_PASSWORDSUCCESSFUL")));
		Assert.Same(parent, DialogPanel.top);

		form.OnActivate();
		Submit(form, "nobody@mail.example");
		Assert.True(FramesUntil(() => mWaitLabel.text == Red("No account has that e-mail address or username.")));
		Assert.Same(form, DialogPanel.top);
		Assert.NotNull(GameObject.Find("Input0"));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void UpdateAccountChecksTheCurrentPasswordThenRenames()
	{
		NewAccount("alice", "secret1");
		AccountWait.Login("alice", "secret1", true, null);
		Assert.True(FramesUntil(() => LoginWidget.state));
		UIInput current = Add<UIInput>(Make("Current Password"));
		UILabel currentError = Add<UILabel>(Make("Current Password Error"));
		UILabel name = Add<UILabel>(Make("Username"));
		UpdateAccountForm form = Form<UpdateAccountForm>(6, "currentPasswordInput", current,
			"currentPasswordError", currentError, "submitButton", Make("Submit"), "usernameLabel", name);
		OpenOver(form);

		// A wrong current password is caught before anything is sent: its error shows, the field
		// empties, and the wait label keeps the earlier login text.
		current.text = "secret9";
		Submit(form, "alice2", "alice2");
		Assert.True(currentError.enabled);
		Assert.Equal("", current.text);
		Frames(2);
		Assert.Equal(Localizer.GiveText("UI_ACCOUNT_WAIT_LOGINSUCCESSFUL"), mWaitLabel.text);

		current.text = "secret1";
		// Fields: username, its confirmation, e-mail, its confirmation (left empty), password, its
		// confirmation.
		Submit(form, "alice2", "alice2", "", "", "secret22", "secret22");
		Assert.Equal("Updating your account...", mWaitLabel.text);
		Assert.True(FramesUntil(() => name.text == "alice2"));
		Assert.Equal("Account updated.", mWaitLabel.text);
		Assert.True(CanLogin("alice2", "secret22"));
		Assert.Equal("secret22", Profile.current.thePlayer.password);
		Assert.Equal(2, Directory.GetFiles(Application.persistentDataPath).Length);
		Assert.DoesNotContain("Error:", Log);
	}
	#endregion

	#region wait panels
	[Fact]
	public void WaitPanelWithoutAnswerShowsTimeoutThenEnds()
	{
		bool ended = false;
		AccountWait.Login("alice", "secret1", true, null, () => ended = true);
		// The answer is lost on the way: the client's request stops before it hands it on.
		AccountWait wait = GameObject.Find("Wait").GetComponent<AccountWait>();
		// With the answer gone only the panel's own timeout can end the wait.
		wait.StopAllCoroutines();
		Assert.True(mWaitPanel.activated);

		// The timeout falls between frames 295 and 305; its message then stays between 55 and 65
		// more frames before the callback runs and the panel closes.
		Frames(295);
		Assert.Equal(Localizer.GiveText("UI_ACCOUNT_WAIT_LOGINRETRIEVE"), mWaitLabel.text);
		Frames(10);
		Assert.Equal("The server did not answer. Please try again.", mWaitLabel.text);
		Frames(55);
		Assert.False(ended);
		Frames(10);
		Assert.True(ended);
		Assert.False(mWaitPanel.activated);
		Assert.False(wait.enabled);
	}
	#endregion
}
