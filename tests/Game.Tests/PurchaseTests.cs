using System.Collections.Generic;
using TGIAPI;
using UnityEngine;
using Xunit;

/// <summary>Buying the full game or entering a serial against the unpaid billing stand-in.</summary>
public class PurchaseTests : Harness
{
	readonly UILabel mWaitLabel;

	public PurchaseTests()
	{
		Profile.globals.isOnline = true;
		mWaitLabel = Add<UILabel>(Make("Purchase Wait Label"));
	}

	static string Text(string key) { return Localizer.GiveText(key); }

	static string Refusal(string code) { return "[FF0000]" + Text("TGIAPI_ERROR_" + code) + "\n[-]"; }

	static void LogIn(string name)
	{
		PlayerInfo player;
		Assert.True(GameServer.NewUser(name, name + "@mail.example", "secret1", null, null, null, null, out player).success);
		AccountWait.Login(name, "secret1", true, null);
		Assert.True(FramesUntil(() => LoginWidget.state));
	}

	static LoginForm Login() { return Form<LoginForm>(2, "lazyLoginCheckbox", Add<UICheckbox>(Make("Remember"))); }

	/// <summary>The serial panel, with the create-account form its guests are sent to.</summary>
	static PurchaseForm Serial()
	{
		CreateAccountForm create = Form<CreateAccountForm>(5, "mSerialKey", Add<UIInput>(Make("Account Serial")));
		return Add<PurchaseForm>(Make("Serial Panel"), "serialKey", Add<UIInput>(Make("Serial")), "createAccountForm", create);
	}

	/// <summary>The checkout web view as the scene holds it: texture with material, mesh collider, camera.</summary>
	static PurchaseBrowser Browser()
	{
		GameObject go = Make("Purchase Browser");
		Add<UITexture>(go, "mMaterial", new Material());
		go.AddComponent<MeshCollider>().sharedMesh = new Mesh();
		GameObject loading = Make("Loading");
		Make("Spinner", loading);
		return Add<PurchaseBrowser>(go, "UICamera", Add<Camera>(Make("UI Camera")),
			"loading", Add<ActivateChildrenToggle>(loading), "label", Add<UILabel>(Make("Browser Label")));
	}

	static UWKView View(PurchaseBrowser browser) { return Get<UWKView>(browser, "view"); }

	PurchasePopup Popup(LoginForm browserLogin = null, LoginForm serialLogin = null, PurchaseForm serial = null)
	{
		GameObject go = Make("Purchase Popup");
		go.AddComponent<BoxCollider>();
		Texture[] textures = new Texture[5];
		for (int i = 0; i < textures.Length; i++) textures[i] = new Texture2D();
		PurchasePopup popup = Add<PurchasePopup>(go, "loginFormBrowser", browserLogin, "loginFormSerial", serialLogin,
			"purchaseForm", serial, "backgroundTexture", Add<UITexture>(Make("Background"), "mMaterial", new Material()),
			"priceLabel", Add<UILabel>(Make("Price")), "textures", textures);
		Add<PurchaseWaitLinkedAuthenticate>(Make("Purchase Wait"), "label", mWaitLabel, "purchasePopup", popup);
		return popup;
	}

	// Buy now reserves the full game and opens the checkout; closing it asks for owned games. The
	// stand-in owns none, so the refusal shows and the copy stays locked; a test's own SetOwned makes the
	// same close authenticate, open the bought levels and close the popup.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BuyNowOpensCheckoutAndClosingChecksOwnership(bool owned)
	{
		LogIn("alice");
		PurchaseBrowser browser = Browser();
		PurchasePopup popup = Popup();
		popup.OnActivate(PurchasePopup.Type.LockedLevel);
		Assert.Equal(Text("UI_PURCHASE_PRICE").Replace("`x", string.Format("{0:C2}", 4.99f)), Get<UILabel>(popup, "priceLabel").text);
		Assert.Same(Get<Texture[]>(popup, "textures")[0], Get<UITexture>(popup, "backgroundTexture").material.mainTexture);

		popup.gameObject.SendMessage("OnBuyNow");
		Assert.Equal(Text("UI_PURCHASE_WAIT_RESERVATIONREQUEST"), mWaitLabel.text);
		Assert.True(FramesUntil(() => DialogPanel.top == browser));
		Assert.Equal(Text("UI_PURCHASE_WAIT_RESERVATIONSUCCESS"), mWaitLabel.text);
		Assert.Contains("data-sku='BNRFULL'", View(browser).mHTML);
		Assert.Equal(Profile.globals.purchaseHTMLSource, View(browser).mHTML);
		Assert.True(View(browser).Visible);
		Assert.False(popup.collider.enabled);

		if (owned) GameServer.SetOwned("alice", true);
		View(browser).LoadURL("about:blank");
		Assert.True(FramesUntil(() => DialogPanel.top != browser));
		Assert.False(View(browser).Visible);
		Assert.True(popup.collider.enabled);
		Assert.Equal(Text("UI_NETWORK_VALIDATINGSERIAL"), mWaitLabel.text);
		if (owned) {
			Assert.True(FramesUntil(() => mWaitLabel.text == Text("UI_PURCHASE_WAIT_AUTHENTICATIONSUCCESS")));
			Assert.True(FramesUntil(() => DialogPanel.top == null));
		}
		else
			Assert.True(FramesUntil(() => mWaitLabel.text == Refusal("NOT_OWNED")));
		Assert.Equal(owned, PurchaseWidget.state);
		Assert.Equal(owned, UnlockManager.IsUnlocked(LevelType.Engineering, GameMode.Survival));
		Assert.DoesNotContain("Error:", Log);
	}

	// A reservation the back end refuses (the session is gone) shows the refusal and opens no checkout.
	[Fact]
	public void RefusedReservationOpensNoCheckout()
	{
		LogIn("alice");
		PurchaseBrowser browser = Browser();
		PurchasePopup popup = Popup();
		popup.OnActivate(PurchasePopup.Type.LockedDeluxe);
		GameServer.Reset();
		popup.gameObject.SendMessage("OnBuyNow");
		Assert.True(FramesUntil(() => mWaitLabel.text == Refusal("NOT_LOGGED_IN")));
		Frames(60);
		Assert.Same(popup, DialogPanel.top);
		Assert.False(View(browser).Visible);
		Assert.DoesNotContain("Error:", Log);
	}

	// Logged out, Buy now and Enter serial open their login forms, on the popup and on the demo panel.
	[Fact]
	public void LoggedOutBuyAndSerialAskForLogin()
	{
		LoginForm browserLogin = Login(), serialLogin = Login();
		PurchaseForm serial = Serial();
		PurchasePopup popup = Popup(browserLogin, serialLogin, serial);
		popup.OnActivate(PurchasePopup.Type.LockedChallenge);
		popup.gameObject.SendMessage("OnBuyNow");
		Assert.Same(browserLogin, DialogPanel.top);
		browserLogin.OnDeactivate();
		popup.gameObject.SendMessage("OnEnterSerial");
		Assert.Same(serialLogin, DialogPanel.top);
		serialLogin.OnDeactivate();

		DemoPanel demo = Add<DemoPanel>(Make("Demo Panel"), "loginFormBrowser", browserLogin,
			"loginFormSerial", serialLogin, "purchaseForm", serial);
		demo.gameObject.SendMessage("OnBuyNow");
		Assert.Same(browserLogin, DialogPanel.top);
		browserLogin.OnDeactivate();
		demo.gameObject.SendMessage("OnEnterSerial");
		Assert.Same(serialLogin, DialogPanel.top);
		Assert.DoesNotContain("Error:", Log);
	}

	// The demo panel's Buy now opens the checkout at once for a logged-in player; Escape closes it and
	// the owned-games check refuses.
	[Fact]
	public void DemoPanelCheckoutClosedWithEscapeIsRefused()
	{
		LogIn("alice");
		PurchaseBrowser browser = Browser();
		Add<PurchaseWaitLinkedAuthenticate>(Make("Purchase Wait"), "label", mWaitLabel);
		DemoPanel demo = Add<DemoPanel>(Make("Demo Panel"));
		demo.gameObject.SendMessage("OnBuyNow");
		Assert.True(FramesUntil(() => DialogPanel.top == browser));
		Engine.HoldKey(KeyCode.Escape, true);
		Frames(1);
		Engine.HoldKey(KeyCode.Escape, false);
		Assert.Null(DialogPanel.top);
		Assert.True(FramesUntil(() => mWaitLabel.text == Refusal("NOT_OWNED")));
		Assert.False(PurchaseWidget.state);
		Assert.DoesNotContain("Error:", Log);
	}

	// Enter serial, logged in: the serial is sent and refused, the refusal shows, the field is cleared and
	// the popup takes clicks again when the wait ends. A guest is sent to create an account, serial kept.
	[Fact]
	public void SerialIsRefusedAndGuestsCreateAnAccountFirst()
	{
		LogIn("alice");
		PurchaseForm serial = Serial();
		PurchasePopup popup = Popup(serial: serial);
		popup.OnActivate(PurchasePopup.Type.SurvivalQuestDeath);
		popup.gameObject.SendMessage("OnEnterSerial");
		Assert.Same(serial, DialogPanel.top);
		UIInput key = Get<UIInput>(serial, "serialKey");
		key.text = "AAAA-BBBB-CCCC";
		serial.gameObject.SendMessage("OnSubmit");
		Assert.Same(popup, DialogPanel.top);
		Assert.Equal(string.Empty, key.text);
		Assert.Equal(Text("UI_NETWORK_VALIDATINGSERIAL"), mWaitLabel.text);
		Assert.True(FramesUntil(() => mWaitLabel.text == Refusal("INVALID_SERIAL")));
		Assert.False(popup.collider.enabled);
		Assert.True(FramesUntil(() => popup.collider.enabled));
		Assert.False(PurchaseWidget.state);

		AccountWait.CreateGhost();
		Assert.True(FramesUntil(() => Profile.current.thePlayer.username.StartsWith("JaldaNixGuest")));
		popup.gameObject.SendMessage("OnEnterSerial");
		key.text = "AAAA-BBBB-CCCC";
		serial.gameObject.SendMessage("OnSubmit");
		CreateAccountForm create = Get<CreateAccountForm>(serial, "createAccountForm");
		Assert.Same(create, DialogPanel.top);
		Assert.Equal("AAAA-BBBB-CCCC", create.serialKey.text);
		Assert.Equal(string.Empty, key.text);
		Assert.DoesNotContain("Error:", Log);
	}

	// With the restart panel: a refusal shows on the other panel; an owned copy shows the success panel
	// counting down, then the level restarts.
	[Fact]
	public void RestartPanelCountsDownAfterOwnedCheck()
	{
		LogIn("alice");
		GameObject success = Make("Success Panel"), thanks = Make("Thanks", success);
		thanks.active = false;
		GameObject other = Make("Other Panel"), otherText = Make("Text", other);
		UILabel successLabel = Add<UILabel>(Make("Success Label"));
		Add<PurchaseWaitLinkedRestart>(Make("Purchase Wait"), "successPanel", Add<DialogPanelWithFadeout>(success),
			"otherPanel", Add<ActivateChildrenToggle>(other), "successLabel", successLabel, "otherLabel", mWaitLabel);
		PurchaseWait.Submit();
		Assert.True(FramesUntil(() => mWaitLabel.text == Refusal("NOT_OWNED")));
		Assert.True(otherText.active);

		GameServer.SetOwned("alice", true);
		Set(typeof(LevelManager), "mCurrentLevelName", "Test");
		PurchaseWait.Submit();
		Assert.True(FramesUntil(() => thanks.active));
		Assert.False(otherText.active);
		Frames(1);
		Assert.Equal(Text("UI_NETWORK_GAMESUCCESSRESTART").Replace("`x", "5"), successLabel.text);
		Assert.True(FramesUntil(() => successLabel == null));
		Assert.Equal("Test", Application.loadedLevelName);
		Assert.DoesNotContain("Error:", Log);
	}

	static GameObject Lockable(string name, out ActivateChildrenToggle image)
	{
		GameObject go = Make(name);
		Make("Button", go).AddComponent<BoxCollider>();
		image = Add<ActivateChildrenToggle>(Make("Lock", go));
		Make("Image", image.gameObject);
		return go;
	}

	static void AssertLocked(GameObject lockable, bool locked)
	{
		Assert.Equal(!locked, lockable.GetComponentInChildren<BoxCollider>().enabled);
		Assert.Equal(locked, lockable.transform.Find("Lock/Image").gameObject.active);
	}

	// Each lock for a copy not owned, owned, and owned deluxe, after the purchase check the login makes.
	[Theory]
	[InlineData(false, false)]
	[InlineData(true, false)]
	[InlineData(true, true)]
	public void LocksFollowTheOwnershipCheck(bool owned, bool deluxe)
	{
		LogIn("alice");
		if (owned) GameServer.SetOwned("alice", true);
		UnlockManager.SetIsPurchased(false, deluxe);
		Add<PurchaseWaitLinkedAuthenticate>(Make("Purchase Wait"), "label", mWaitLabel);
		ActivateChildrenToggle image;
		GameObject demoLock = Lockable("Demo Lock", out image);
		Add<DemoVersionLock>(demoLock, "lockImage", image);
		GameObject bafLock = Lockable("BAF Lock", out image);
		Add<BustAFriendLock>(bafLock, "lockImage", image);
		GameObject deluxeLock = Lockable("Deluxe Lock", out image);
		Add<DeluxeLock>(deluxeLock, "lockImage", image);
		GameObject spaceLock = Lockable("Space Lock", out image);
		UILabel spaceLabel = Add<UILabel>(Make("Space Label"));
		BoxCollider buy = Make("Space Buy").AddComponent<BoxCollider>();
		Add<SpaceLock>(spaceLock, "lockImage", image, "label", spaceLabel, "buttonCollider", buy);
		GameObject demo = Make("Demo Panel"), demoBuy = Make("Buy", demo);
		Add<DemoPanel>(demo);

		PurchaseWait.Authenticate();
		Assert.True(FramesUntil(() => mWaitLabel.text == Text("UI_PURCHASE_WAIT_AUTHENTICATIONSUCCESS")));
		Assert.Equal(owned, PurchaseWidget.state);
		Assert.Equal(owned, UnlockManager.IsUnlocked(LevelType.Orbit, GameMode.Quest));
		Assert.Equal(owned, UnlockManager.IsUnlocked(LevelType.Mine, GameMode.BustAFriend));
		Assert.Equal(deluxe, UnlockManager.isDeluxe);
		AssertLocked(demoLock, !owned);
		AssertLocked(bafLock, !owned);
		AssertLocked(deluxeLock, !(owned && deluxe));
		AssertLocked(spaceLock, !owned);
		Assert.Equal(!owned, buy.enabled);
		if (!owned) Assert.Equal(Text("UI_MISC_PURCHASEUNLOCK"), spaceLabel.text);
		Assert.Equal(!owned, demoBuy.active);

		// The world select panel, woken after the check, sets its locks when it opens.
		GameObject worldLock = Lockable("World Lock", out image);
		DemoVersionLock world = Add<DemoVersionLock>(worldLock, "lockImage", image);
		GameObject transitionLock = Lockable("Transition Lock", out image);
		DemoVersionLock transition = Add<DemoVersionLock>(transitionLock, "lockImage", image);
		WorldSelectLocks locks = Add<WorldSelectLocks>(Make("World Buttons"), "locks", new[] { world });
		WorldSelect select = Add<WorldSelect>(Make("World Select"), "modes", new ActivateChildrenToggle[0],
			"locks", locks, "transitionMode", transition);
		LevelManager.mode = GameMode.Quest;
		select.OnActivate();
		AssertLocked(worldLock, !owned);
		AssertLocked(transitionLock, !owned);
		Assert.DoesNotContain("Error:", Log);
	}
}
