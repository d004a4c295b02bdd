using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>The main menu and its panels.</summary>
public class MainMenuTests : Harness
{
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>An ActivateChildrenToggle with one child, as lock images and mode groups are.</summary>
	static ActivateChildrenToggle Toggle(string name, GameObject parent = null)
	{
		ActivateChildrenToggle t = Make(name, parent).AddComponent<ActivateChildrenToggle>();
		Make(name + " Child", t.gameObject);
		return t;
	}

	static bool Shown(ActivateChildrenToggle t)
	{
		// Shown means the first child is active; a toggle with no child counts as hidden.
		foreach (Transform c in t.transform) return c.gameObject.active;
		return false;
	}

	static void Own(bool owned, bool deluxe = false)
	{
		// As PurchaseWait.ConfirmAuth relays the back end's answer.
		UnlockManager.SetIsPurchased(owned, deluxe);
		PurchaseWidget.ChangeStates(owned);
	}

	#region intro
	/// <summary>The menu's intro with what it hands on to.</summary>
	static Skip Intro()
	{
		// Made only once because Intro is called twice in one test and the intro finds this panel
		// by name.
		if (GameObject.Find("Credits Panel") == null) Make("Credits Panel").AddComponent<AudioSource>();
		GameObject music = Make("Music");
		SlaveStem[] stems = new SlaveStem[6];
		for (int i = 0; i < stems.Length; i++) stems[i] = Child<SlaveStem>(music, "Stem" + i);
		Animation[] anims = { Make("Kovo").AddComponent<Animation>(), Make("Wub").AddComponent<Animation>() };
		AnimationClip[] loops = { new AnimationClip { name = "Kovo_Loop" }, new AnimationClip { name = "Wub_Loop" } };
		for (int i = 0; i < 2; i++) {
			anims[i].AddClip(loops[i], loops[i].name);
			// The loops must be known clips so IsPlaying can report them after the skip.
			anims[i][loops[i].name].wrapMode = WrapMode.Loop;
		}
		RendererToggle shown = Make("Shown").AddComponent<RendererToggle>();
		// The renderer starts off; skipping the intro must turn it on.
		shown.gameObject.AddComponent<MeshRenderer>().enabled = false;
		// The friends scores panel fades through three phases of 0.5, 3 and 0.5 s, 4 s in all.
		return Add<Skip>(Make("Intro"), "friendsScoresPanel", Add<FadingDialog>(Make("Friends Scores"), "DURATION", new[] { 0.5f, 3f, 0.5f }, "ALPHA", new[] { 1f, 1f, 0f }),
			"kovoAnimation", anims[0], "kovoLoopAnimationClip", loops[0], "wubAnimation", anims[1], "wubLoopAnimationClip", loops[1],
			"wubDelayScript", Make("WubDelay").AddComponent<SendMessageOnTime>(),
			"musicManager", Add<MenuMusicManager>(music, "slaveStems", stems, "masterStem", Child<MasterStem>(music, "Radio")),
			"enabledMeshes", new[] { shown }, "disabledMeshes", new RendererToggle[0], "disabledParticleEmitters", new ParticleEmitterToggle[0]);
	}

	[Fact]
	public void Intro_AnyKeySkipsToTheMenuCountingOneSkipAndLaterVisitsSkipAtOnce()
	{
		Skip skip = Intro();
		// Without a key the intro stays up.
		Frames(2);
		Assert.True(skip.gameObject.active);

		Engine.HoldKey(KeyCode.Space, true);
		// The key is released in finally so a failure cannot leave it held for later frames.
		try { Frames(3); } finally { Engine.HoldKey(KeyCode.Space, false); }

		Assert.False(skip.gameObject.active);
		Assert.True(Get<Animation>(skip, "kovoAnimation").IsPlaying("Kovo_Loop") && Get<Animation>(skip, "wubAnimation").IsPlaying("Wub_Loop"));
		Assert.True(Get<MenuMusicManager>(skip, "musicManager").bSkipped && Get<FadingDialog>(skip, "friendsScoresPanel").enabled);
		Assert.True(Get<RendererToggle[]>(skip, "enabledMeshes")[0].renderer.enabled);
		Assert.False(Get<SendMessageOnTime>(skip, "wubDelayScript").enabled);
		Assert.Equal(1, Profile.current.introskips);

		// Back at the menu in the same run, the intro is skipped without a key and not counted.
		LevelManager.GotoLevel(LevelManager.MENU);
		// A second intro in the same run must skip itself and leave the skip count at 1.
		skip = Intro();
		Frames(1);
		Assert.False(skip.gameObject.active);
		Assert.True(Get<MenuMusicManager>(skip, "musicManager").bSkipped);
		Assert.Equal(1, Profile.current.introskips);
		Assert.DoesNotContain("Error:", Log);
	}
	#endregion

	#region mode and world select
	[Fact]
	public void ModeAndWorld_QuestInTheMineStartsTheRunAndSavesTheProfile()
	{
		GameObject panel = Make("WorldSelect");
		ActivateChildrenToggle[] modes = { Toggle("Survival", panel), Toggle("Quest", panel), Toggle("BustAFriend", panel) };
		DemoVersionLock transition = Add<DemoVersionLock>(Make("Transition", panel), "lockImage", Toggle("TransitionLock"));
		WorldSelect worldSelect = Add<WorldSelect>(panel, "modes", modes, "transitionMode", transition, "fadeoutDepth", 5,
			"locks", Add<WorldSelectLocks>(Make("Locks", panel), "locks", new DemoVersionLock[0]));
		// The mode button sends its mode to the panel and opens it.
		GameObject button = Make("Quest Button");
		// The text "1" is parsed as an int and becomes GameMode 1, Quest, which is also the index
		// of the Quest group in modes.
		Add<SendMessageToTargets>(button, "groupName", "WorldSelect", "messageName", "OnModeSwitch", "parameterType",
			MessageToTargets.BasicTypes.Int, "parameterValue", "1", "targetObjects", new List<GameObject> { panel });
		UITexture glow = Child<UITexture>(button, "Glow");
		// The glow starts dark so the hover has something to raise it from.
		glow.alpha = 0f;
		GameModeButton mode = Add<GameModeButton>(button, "triggerObject", panel, "glow", glow);
		// Survival first, so the click's switch to Quest is visible.
		LevelManager.mode = GameMode.Survival;
		Frames(1);

		// Pointing at the button lights its glow.
		mode.SendMessage("OnHover", true);
		Frames(10);
		Assert.Equal(1f, glow.alpha);
		button.SendMessage("OnClick");

		Assert.Equal(GameMode.Quest, LevelManager.mode);
		Assert.True(DialogPanel.IsTop(worldSelect));
		Assert.Equal(new[] { false, true, false }, Array.ConvertAll(modes, Shown));
		// Nothing is owned here, so the transition shows its lock.
		Assert.True(Shown(Get<ActivateChildrenToggle>(transition, "lockImage")));

		GameObject world = Make("Mine Button");
		Add<WorldSelectButton>(world, "levelName", LevelManager.MINE);
		world.SendMessage("OnClick");
		Frames(1);

		Assert.Equal(LevelManager.MINE, Application.loadedLevelName);
		// Clearing the cached profile makes the next read load it from disk, proving the run saved
		// the play count.
		Set(typeof(Profile), "_current", null);
		Assert.Equal(1, Profile.current.GetLevel(LevelType.Mine).GetPlayCountByMode(GameMode.Quest));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void ASenderOnTheMenuKovosClipSendsHimTowardItsScenePosition_OnADecimalCommaMachine()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE uses a decimal comma; "0.5" and "(1.5, 0, 2)" must still be read with a decimal
		// point.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			GameObject kovo = Make("Menu Kovo");
			kovo.AddComponent<Rigidbody>();
			KovoMainMenu runner = Add<KovoMainMenu>(kovo, "fastClip", new AnimationClip { name = "Run" });
			AnimationClip idle = new AnimationClip { name = "Idle" };
			// length has no setter, so its backing field is set to give the clip 2 s.
			Set(idle, "<length>k__BackingField", 2f);
			// Half way through his 2 s idle clip, the scene's sender sends him toward (1.5, 0, 2).
			Add<SendMessageOnAnimationTime>(kovo, "animationClip", idle, "timeValue", "0.5", "messageName", "OnRun", "parameterType",
				MessageToTargets.BasicTypes.Vector3, "parameterValue", "(1.5, 0, 2)", "targetObjects", new List<GameObject> { kovo });
			Frames(1);
			runner.animation.Play("Idle");
			// 0.5 of the 2 s clip is 1 s; 31 frames carry playback past that point.
			Frames(31);
			// From the origin to (1.5, 0, 2) is 2.5 long, so the normalized direction is (0.6, 0,
			// 0.8).
			Assert.Equal(new Vector3(0.6f, 0f, 0.8f), Get<Vector3>(runner, "forward"));
			Assert.DoesNotContain("Error:", Log);
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void SceneNames_LevelManagerLoadsTheScenesTheWorldButtonsLoad()
	{
		Own(true);
		var buttons = new (LevelType type, Type button)[] {
			(LevelType.Mine, typeof(Mine)), (LevelType.Engineering, typeof(Gears)), (LevelType.Orbit, typeof(Space_Button)) };
		foreach (var b in buttons) {
			Make("Button").AddComponent(b.button).gameObject.SendMessage("OnClick");
			string byButton = Application.loadedLevelName;
			LevelManager.GotoLevel(b.type);
			// The button and LevelManager must load the same scene name for each world.
			Assert.Equal(byButton, Application.loadedLevelName);
		}
	}

	[Theory]
	// Not owned: the Mine in Survival and Quest; a challenge there only when forced; no other world.
	[InlineData(false, LevelType.Mine, GameMode.Survival, false, true)]
	[InlineData(false, LevelType.Mine, GameMode.Quest, false, true)]
	[InlineData(false, LevelType.Mine, GameMode.BustAFriend, false, false)]
	[InlineData(false, LevelType.Mine, GameMode.BustAFriend, true, true)]
	[InlineData(false, LevelType.Engineering, GameMode.Quest, true, false)]
	[InlineData(false, LevelType.Orbit, GameMode.Survival, false, false)]
	// The transition level is no world: always open.
	[InlineData(false, LevelType.Transition, GameMode.Quest, false, true)]
	// Owned: every world in every mode.
	[InlineData(true, LevelType.Orbit, GameMode.BustAFriend, false, true)]
	[InlineData(true, LevelType.Engineering, GameMode.Quest, false, true)]
	public void UnlockRule_ALockedLevelGoesToTheMenu(bool owned, LevelType level, GameMode mode, bool forced, bool opens)
	{
		// Deluxe stays off throughout this rule.
		UnlockManager.SetIsPurchased(owned, false);
		LevelManager.mode = mode;

		LevelManager.GotoLevel(level, forced);

		Assert.Equal(opens ? LevelManager.TypeToName(level) : LevelManager.MENU, Application.loadedLevelName);
	}

	[Fact]
	public void Locks_FollowThePurchaseState()
	{
		GameObject root = Make("Locks");
		var locks = new List<DemoVersionLock>();
		void Lock<T>(params object[] fields) where T : DemoVersionLock
		{
			GameObject go = Make(typeof(T).Name, root);
			Child<BoxCollider>(go, "Button");
			// lockImage is appended after the type's own fields.
			locks.Add(Add<T>(go, new List<object>(fields) { "lockImage", Toggle(typeof(T).Name + " Image") }.ToArray()));
		}
		Lock<DemoVersionLock>();
		Lock<BustAFriendLock>();
		Lock<SpaceLock>("label", Make("SpaceLabel").AddComponent<UILabel>(), "buttonCollider", Make("SpaceButton").AddComponent<BoxCollider>());
		Lock<DeluxeLock>();
		WorldSelectLocks worldLocks = Add<WorldSelectLocks>(root, "locks", locks.ToArray());
		bool[] Locked() { return locks.ConvertAll(l => Shown(Get<ActivateChildrenToggle>(l, "lockImage"))).ToArray(); }
		bool[] Open() { return locks.ConvertAll(l => l.GetComponentInChildren<BoxCollider>().enabled).ToArray(); }

		Own(false);
		worldLocks.Activate(true);
		Assert.Equal(new[] { true, true, true, true }, Locked());
		Assert.Equal(new[] { false, false, false, false }, Open());

		Own(true);
		worldLocks.Activate(true);
		// Owned without deluxe opens every lock but the deluxe one.
		Assert.Equal(new[] { false, false, false, true }, Locked());
		Assert.Equal(new[] { true, true, true, false }, Open());

		Own(true, true);
		worldLocks.Activate(true);
		Assert.Equal(new[] { false, false, false, false }, Locked());
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void WorldRecords_ShowTheProfilesScoresAndQuestCompletion()
	{
		LevelData mine = Profile.current.GetLevel(LevelType.Mine);
		mine.score.last = 100000f;
		mine.score.highest = 300000f;
		List<Quest> quests = QuestManager.GetQuestsByLevel(LevelType.Mine);
		Profile.current.PromoteQuest(quests[0].questID, Quest.State.CompletedHard);
		Profile.current.PromoteQuest(quests[1].questID, Quest.State.CompletedEasy);

		T[] Ratings<T>(GameObject world) where T : Component
		{
			return Array.ConvertAll(new[] { 0, 1, 2 }, i => {
				GameObject r = Make("Rating" + i, world);
				return Add<T>(r, "rating", r.AddComponent<UILabel>(), "lockImage", Child<UISprite>(r, "Lock"));
			});
		}
		GameObject survival = Make("WorldSurvival"), questWorld = Make("WorldQuest");
		SurvivalRating[] survivalRatings = Ratings<SurvivalRating>(survival);
		QuestRating[] questRatings = Ratings<QuestRating>(questWorld);
		UILabel high = Child<UILabel>(survival, "High"), last = Child<UILabel>(survival, "Last"), number = Child<UILabel>(questWorld, "Number");
		Add<WorldSurvival>(survival, "highScore", high, "lastScore", last, "ratings", survivalRatings, "levelType", LevelType.Mine);
		Add<WorldQuest>(questWorld, "number", number, "ratings", questRatings, "levelType", LevelType.Mine);

		Assert.Equal(Localizer.FormatScore(300000f), high.text);
		Assert.Equal(Localizer.FormatScore(100000f), last.text);
		// 50000 and 250000 are reached, 500000 not.
		Assert.Equal(new[] { true, true, false }, Array.ConvertAll(survivalRatings, r => !Get<UIWidget>(r, "lockImage").enabled));
		// Completions counted per tier: easy 2, medium 1, hard 1.
		Assert.Equal("4", number.text);
		// Two of the world's quests are completed at easy or above, so the easy rating is 2 /
		// count × 100; with 10 quests, "20.00%".
		Assert.Equal(string.Format("{0:0.00}%", 200f / quests.Count), Get<UILabel>(questRatings[0], "rating").text);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void BustAFriendButton_AsksForLoginThenForALinkedServiceBeforeTheMode()
	{
		DialogPanel login = Make("Login").AddComponent<DialogPanel>(), social = Make("Social").AddComponent<DialogPanel>();
		GameObject button = Make("BAF Button");
		Add<BAFModeButton>(button, "loginDialog", login, "socialDialog", social);

		button.SendMessage("OnClick");
		Assert.True(DialogPanel.IsTop(login));
		// The login panel is closed so the second click starts from an empty stack.
		login.OnDeactivate();

		LoginWidget.state = true;
		button.SendMessage("OnClick");
		Assert.True(DialogPanel.IsTop(social));
		Assert.Equal(GameMode.Quest, LevelManager.mode);
	}
	#endregion

	#region dialog stack
	[Fact]
	public void DialogStack_PushTurnsTheParentOffAndPopTurnsItBackOn()
	{
		GameObject main = Make("Main");
		Child<BoxCollider>(main, "MainButton");
		MainDialogPanel root = main.AddComponent<MainDialogPanel>();
		DialogPanel Panel(string name)
		{
			GameObject go = Make(name);
			go.AddComponent<ColliderToggle>();
			Child<BoxCollider>(go, name + "Button");
			// The ActivateExcluder child stays active when its panel is hidden.
			Make(name + "Kept", go).AddComponent<ActivateExcluder>();
			return go.AddComponent<DialogPanel>();
		}
		DialogPanel a = Panel("A"), b = Panel("B");
		bool Clickable(DialogPanel p) { return p.GetComponentInChildren<BoxCollider>().enabled; }
		bool Visible(DialogPanel p) { return p.transform.Find(p.name + "Button").gameObject.active; }

		a.gameObject.SendMessage("OnActivate");
		b.gameObject.SendMessage("OnActivate");
		Assert.True(DialogPanel.IsTop(b));
		Assert.Same(a, b.parent);
		Assert.Same(root, a.parent);
		// Pushing a panel turns off the colliders of every panel beneath it.
		Assert.False(Clickable(root) || Clickable(a));
		Assert.True(Clickable(b) && Visible(b));

		b.gameObject.SendMessage("OnDeactivate");
		Assert.True(DialogPanel.IsTop(a));
		Assert.True(Clickable(a));
		Assert.False(Visible(b));
		Assert.True(b.transform.Find("BKept").gameObject.active);

		a.gameObject.SendMessage("OnDeactivate");
		Assert.True(DialogPanel.IsTop(root));
		Assert.True(Clickable(root));
	}
	#endregion

	#region difficulty, achievements, quests
	static DifficultyPanel DifficultyPanel(out UICheckbox[] boxes)
	{
		GameObject panel = Make("Difficulty");
		string[] handlers = { "OnEasySelected", "OnHardSelected", "OnInsaneSelected" };
		boxes = new UICheckbox[3];
		for (int i = 0; i < 3; i++) {
			GameObject box = Make("Box" + i, panel);
			Child<UILabel>(box, "Label");
			boxes[i] = box.AddComponent<UICheckbox>();
			// Each box sends its own handler to the panel when clicked.
			Add<SendMessageOnClick>(box, "targetObjects", new List<GameObject> { panel }, "messageName", handlers[i]);
		}
		return Add<DifficultyPanel>(panel, "checkboxes", boxes);
	}

	[Fact]
	public void Difficulty_ClickingInsaneSetsTheProfileAndTheOtherPanels()
	{
		UICheckbox[] menu, pause;
		DifficultyPanel(out menu);
		DifficultyPanel(out pause);
		Assert.Equal("Insane", menu[2].GetComponentInChildren<UILabel>().text);
		// A new panel starts on the profile's default, easy.
		Assert.True(pause[0].isChecked);

		menu[2].gameObject.SendMessage("OnClick");

		Assert.Equal(Difficulty.Insane, Profile.current.difficulty);
		Assert.True(menu[2].isChecked);
		// The second panel follows the change without being clicked.
		Assert.Equal(new[] { false, false, true }, Array.ConvertAll(pause, c => c.isChecked));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void Achievements_ListEveryAchievementWithItsProgressAndTheUnlockedCount()
	{
		List<Cheevo> cheevos = CheevoManager.cheevos;
		Cheevo skips = cheevos.Find(c => c.type == CheevoType.IntroSkips);
		Profile.current.cheevos.Add(cheevos[0].ID);
		// Half the required skips, so the bar should stand at about 0.5.
		Profile.current.introskips = skips.required / 2;

		GameObject screen = Make("Achievements"), grid = Make("Grid", screen), master = Make("Entry", grid);
		AchievementEntry entry = Add<AchievementEntry>(master, "title", Child<UILabel>(master, "Title"),
			"description", Child<UILabel>(master, "Desc"), "progress", Child<UISlider>(master, "Progress"),
			"image", Add<UITexture>(Make("Image", master), "mMaterial", new Material()));
		UILabel count = Child<UILabel>(screen, "Count");
		AchievementScreen achievements = Add<AchievementScreen>(screen, "masterEntry", entry, "numberUnlocked", count, "fadeoutDepth", 3);

		screen.SendMessage("OnActivate");

		Assert.True(DialogPanel.IsTop(achievements));
		// The master entry is a hidden template; the list holds its shown copies.
		Assert.False(master.active);
		List<AchievementEntry> list = Get<List<AchievementEntry>>(achievements, "list");
		Assert.Equal(cheevos.Count, list.Count);
		AchievementEntry shown = list[cheevos.IndexOf(skips)];
		Assert.True(shown.gameObject.active);
		Assert.Equal(skips.title, Get<UILabel>(shown, "title").text);
		Assert.Equal(0.5f, Get<UISlider>(shown, "progress").sliderValue, 2);
		// The first achievement is unlocked, so its bar is full.
		Assert.Equal(1f, Get<UISlider>(list[0], "progress").sliderValue);
		Assert.Equal("[FFFFFF]Achievements[-] 1 of " + cheevos.Count + " unlocked", count.text);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void QuestSelect_ListsTheCurrentWorldsQuestsWithTheirTrophies()
	{
		// Loading the Mine makes it the current world the screen lists.
		LevelManager.GotoLevel(LevelType.Mine);
		List<Quest> quests = QuestManager.GetQuestsByLevel(LevelType.Mine);
		Profile.current.PromoteQuest(quests[1].questID, Quest.State.CompletedMedium);

		GameObject screen = Make("QuestSelect"), grid = Make("Grid", screen), master = Make("Entry", grid);
		UITexture[] trophies = new UITexture[3];
		for (int i = 0; i < 3; i++) trophies[i] = Child<UITexture>(master, "Trophy" + i);
		QuestSelectEntry entry = Add<QuestSelectEntry>(master, "number", Child<UILabel>(master, "Number"),
			"title", Child<UILabel>(master, "Title"), "description", Child<UILabel>(master, "Desc"), "trophies", trophies);
		QuestSelectScreen select = Add<QuestSelectScreen>(screen, "masterEntry", entry, "fadeoutDepth", 3);

		screen.SendMessage("OnActivate");

		List<QuestSelectEntry> list = Get<List<QuestSelectEntry>>(select, "list");
		Assert.Equal(quests.Count, list.FindAll(e => e.gameObject.active).Count);
		QuestSelectEntry second = list[1];
		// Numbers are two digits with a dot.
		Assert.Equal("02.", Get<UILabel>(second, "number").text);
		Assert.Equal(quests[1].title, Get<UILabel>(second, "title").text);
		Assert.DoesNotContain("`n", Get<UILabel>(second, "description").text);
		// CompletedMedium lights the easy and medium trophies; quests[0] was never promoted and
		// shows none.
		Assert.Equal(new[] { true, true, false }, Array.ConvertAll(Get<UITexture[]>(second, "trophies"), t => t.gameObject.active));
		Assert.Equal(new[] { false, false, false }, Array.ConvertAll(Get<UITexture[]>(list[0], "trophies"), t => t.gameObject.active));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void ClearQuests_ResetsEveryWorldsQuestsSavesAndGoesToTheMenu()
	{
		Quest mine = QuestManager.GetQuestsByLevel(LevelType.Mine)[0], orbit = QuestManager.GetQuestsByLevel(LevelType.Orbit)[0];
		Profile.current.PromoteQuest(mine.questID, Quest.State.CompletedHard);
		Profile.current.PromoteQuest(orbit.questID, Quest.State.CompletedEasy);
		GameObject panel = Make("ClearQuest");
		panel.AddComponent<ClearQuestPanel>();

		panel.SendMessage("OnClearQuestData");

		Assert.Equal(LevelManager.MENU, Application.loadedLevelName);
		Assert.Equal(Quest.State.Available, mine.progressState);
		Assert.Equal(Quest.State.Available, orbit.progressState);
		// Reloaded from disk to prove the cleared quests were saved.
		Set(typeof(Profile), "_current", null);
		Assert.Empty(Profile.current.quests);
	}
	#endregion

	#region tutorials and external pages
	[Fact]
	public void ExternalPages_LandingAndTutorialLinksOpenTheirAddresses()
	{
		LevelManager.GotoLevel(LevelManager.MENU);
		Make("Buy").AddComponent<OpenLandingOnClick>().gameObject.SendMessage("OnClick");
		Make("Help").AddComponent<TutorialUrlButton>().gameObject.SendMessage("OnClick");
		// In a run the help page is the mode's.
		LevelManager.GotoLevel(LevelType.Mine);
		Make("Help").AddComponent<TutorialUrlButton>().gameObject.SendMessage("OnClick");

		Assert.Equal(new[] { PlayerConfig.data.purchaseURL, "http://tutorials.example/redirects/mactuts4",
			"http://tutorials.example/redirects/mactuts1" }, Application.sOpenedURLs);
	}

	/// <summary>A run as its level holds it: Kovo tagged Player with the components KovoFinder
	/// finds (their behaviours off), the quest log and the pause menu.</summary>
	static PauseMenu Run(GameMode mode = GameMode.Survival)
	{
		LevelManager.mode = mode;
		LevelManager.GotoLevel(LevelType.Mine);
		GameObject kovo = Kovo(true);
		kovo.active = true;
		// Only KovoFinder stays on, so Kovo's other behaviours do not run during the test.
		foreach (MonoBehaviour b in kovo.transform.GetComponents<MonoBehaviour>()) b.enabled = b is KovoFinder;
		GameObject log = Make("QuestLog");
		Add<QuestLog>(log, "label", Child<UILabel>(log, "Label"), "masterEntry", Make("Entry", log), "border", Child<UISlicedSprite>(log, "Border"));
		GameObject pause = Make("Pause");
		// The pause content starts hidden; pausing must show it.
		Make("Content", pause).active = false;
		return Add<PauseMenu>(pause, "fadeoutDepth", 2);
	}

	static void Press(KeyCode key)
	{
		Engine.HoldKey(key, true);
		try { Frames(1); } finally { Engine.HoldKey(key, false); }
		// One more frame after release so the key-up is seen before the caller checks.
		Frames(1);
	}

	/// <summary>The tutorial panel of a run, its web page hidden until it opens.</summary>
	static PlayTutorial Tutorial(PauseMenu pause)
	{
		GameObject panel = Make("Tutorial"), page = Make("Page", panel), previous = Make("Previous", panel);
		page.AddComponent<MeshRenderer>().material = new Material();
		page.active = false;
		return Add<PlayTutorial>(panel, "w", page.AddComponent<WebTexture>(), "previousLabel", previous.AddComponent<UILabel>(),
			"previousButton", previous, "nextLabel", Child<UILabel>(panel, "Next"), "nowPlayingLabel", Child<UILabel>(panel, "Playing"),
			"pauseMenu", pause, "EffOneIndicator", Make("F1 Hint"), "loading", Toggle("Loading"), "fadeoutDepth", 4);
	}

	static string Page(PlayTutorial tutorial)
	{
		WebTexture web = Get<WebTexture>(tutorial, "w");
		return web.View == null || !web.gameObject.active ? null : web.View.mURL;
	}

	[Fact]
	public void Tutorial_F1PlaysTheModesPagesInTheWebViewWithNextAndPrevious()
	{
		PauseMenu pause = Run();
		PlayTutorial tutorial = Tutorial(pause);
		GameObject page = Get<WebTexture>(tutorial, "w").gameObject, previous = Get<GameObject>(tutorial, "previousButton");
		Frames(1);

		Press(KeyCode.F1);
		// The start is taken one frame back, the frame in which the press opened the tutorial.
		float start = Time.realtimeSinceStartup - DT;

		// The run is paused while the tutorial plays.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(pause.enabled);
		Assert.True(DialogPanel.IsTop(tutorial));
		Assert.StartsWith("file:///", Page(tutorial));
		Assert.EndsWith("/StreamingAssets/TutorialVideos/Controls.html", Page(tutorial));
		Assert.Equal("Now playing: Controls", Get<UILabel>(tutorial, "nowPlayingLabel").text);
		Assert.Equal("Next: Survival", Get<UILabel>(tutorial, "nextLabel").text);
		Assert.False(previous.active);
		Assert.Equal(Color.white, page.renderer.material.color);

		// Each page moves on by itself after its length in real time (Controls: 24.9 s), paused or not.
		Assert.True(FramesUntil(() => Page(tutorial).EndsWith("/Survival.html"), 800));
		// The page ends within a frame or two of its 24.9 s.
		Assert.InRange(Time.realtimeSinceStartup - start, 24.9f, 25.1f);
		Assert.Equal("Previous: Controls", Get<UILabel>(tutorial, "previousLabel").text);
		tutorial.gameObject.SendMessage("PrevVideo");
		Frames(1);
		Assert.EndsWith("/Controls.html", Page(tutorial));

		// Three steps on from Controls run past the last page, closing the tutorial and resuming
		// the run.
		for (int i = 0; i < 3; i++) tutorial.gameObject.SendMessage("NextVideo");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(pause.enabled);
		Assert.False(page.active);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void Tutorial_FirstPlayShowsEveryPageAndAModesFirstRunStartsAtItsOwnPage()
	{
		PlayTutorial tutorial = Tutorial(Run());
		Frames(1);
		tutorial.gameObject.SendMessage("CheckFirstTime");
		Frames(1);
		Assert.EndsWith("/Controls.html", Page(tutorial));
		for (int i = 0; i < 3; i++) tutorial.gameObject.SendMessage("NextVideo");

		// Later runs of a mode played before show nothing.
		tutorial = Tutorial(Run());
		Frames(1);
		tutorial.gameObject.SendMessage("CheckFirstTime");
		Frames(1);
		// Survival was already played in this test, so its next first-time check opens nothing.
		Assert.Null(Page(tutorial));

		// A mode's first run skips the controls page.
		tutorial = Tutorial(Run(GameMode.Quest));
		Frames(1);
		tutorial.gameObject.SendMessage("CheckFirstTime");
		Frames(1);
		Assert.EndsWith("/Quest.html", Page(tutorial));
		Assert.DoesNotContain("Error:", Log);
	}
	#endregion

	#region pause, paste, version
	[Fact]
	public void Pause_EscapePausesAndPResumes()
	{
		PauseMenu pause = Run();
		Frames(1);
		// The panel on top before pausing; resuming must give it back.
		DialogPanel under = DialogPanel.top;

		Press(KeyCode.Escape);
		Assert.True(pause.paused);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(DialogPanel.IsTop(pause) && pause.transform.Find("Content").gameObject.active);

		Press(KeyCode.P);
		Assert.False(pause.paused);
		Assert.Equal(1f, Time.timeScale);
		Assert.Same(under, DialogPanel.top);
		Assert.False(pause.transform.Find("Content").gameObject.active);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void PasteAndVersion_CtrlVPastesTheClipboardAndTheLabelShowsTheVersion()
	{
		GameObject field = Make("Field");
		field.AddComponent<PasteableUIInput>();
		// RequireReceiver makes the send fail if the field does not handle OnSelect.
		field.SendMessage("OnSelect", true, SendMessageOptions.RequireReceiver);
		ClipboardHelper.clipBoard = "pasted name";
		Engine.HoldKey(KeyCode.LeftControl, true);
		// Ctrl is released in finally so a failure cannot leave it held.
		try { Press(KeyCode.V); } finally { Engine.HoldKey(KeyCode.LeftControl, false); }
		Assert.Equal("pasted name", field.GetComponent<UIInput>().text);

		Assert.Equal(GlobalConstants.version, Make("Version").AddComponent<VersionLabel>().GetComponent<UILabel>().text);
	}
	#endregion
}
