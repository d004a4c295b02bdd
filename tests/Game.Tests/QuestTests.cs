using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Quests and achievements: quests spawned by the course, taken by a bust, fed by
/// bounties, zones and timers, completed into the profile, shown in the log and dialog, abandoned while
/// paused; the tutorial quest; achievements from points, quests and survival, and the finale unlock.
/// </summary>
public class QuestTests : Harness
{
	const string MINE = "SubChunks_Mine_SA";
	KovoCollision kovo;
	QuestHandler handler;

	#region scene
	/// <summary>The mine level in Quest mode: Kovo tagged Player with the parts KovoFinder finds, and the
	/// quest feedback, log and dialog.</summary>
	void Level(int difficulty = 0)
	{
		Application.LoadLevel(MINE);
		// LevelManager's current level name is set to match the loaded mine.
		Set(typeof(LevelManager), "mCurrentLevelName", MINE);
		Profile.current.difficulty = difficulty;

		GameObject k = Kovo();
		kovo = Add<KovoCollision>(k);
		Add<KovoLane>(k);
		Add<KovoChunkFinder>(k);
		Add<KovoDistanceMilestones>(k);
		Add<ParticleRoot>(k);
		k.active = true;
		// The course and Kovo's movement belong to a run: off here, Kovo stands where the tests hit him.
		foreach (Behaviour b in new Behaviour[] { k.GetComponent<EndlessHandler>(), k.GetComponent<KovoChunkFinder>(),
			k.GetComponent<KovoRush>(), k.GetComponent<KovoJump>(), k.GetComponent<KovoLane>() })
			b.enabled = false;
		handler = k.GetComponent<QuestHandler>();

		AudioClip clip = new AudioClip();
		GameObject hud = Make("HUD");
		object[] sounds = { "genericProgressClip", clip, "genericSuccessClip", clip, "bustStartClip", clip, "dodgeStartClip", clip,
			"dodgeProgressClip", clip, "jumpStartClip", clip, "jumpProgressClip", clip, "collectStartClip", clip,
			"timeStartClip", clip, "timeProgressClip", clip, "explosionSound", Add<SuperAudioSource>(Make("Boom", hud)) };
		Add<QuestFeedback>(Make("Quest Feedback", hud), sounds);

		GameObject log = Make("Quest Log", hud);
		GameObject entry = Make("Entry", log);
		GameObject remove = Make("Remove", entry);
		Add<UISprite>(remove);
		Add<BoxCollider>(remove);
		Add<QuestLogEntry>(entry, "description", Add<UILabel>(Make("Text", entry)),
			"removeButton", Add<QuestLogEntryRemoveButton>(remove), "confirmationPanel", Add<DialogPanel>(Make("Confirm", entry)),
			"progressBar", Add<UISlider>(Make("Bar", entry)));
		Add<QuestLog>(log, "label", Add<UILabel>(Make("Title", log)), "masterEntry", entry,
			"border", Add<UISlicedSprite>(Make("Border", log)));

		GameObject dialog = Make("Quest Dialog Panel", hud);
		Add<QuestDialog>(dialog, "title", Add<UILabel>(Make("Title", dialog)), "description", Add<UILabel>(Make("Desc", dialog)));
	}

	/// <summary>A quest sub-chunk of the course: its quest symbol (a bust on layer 8 that adds the quest)
	/// with a block showing the quest's objective.</summary>
	TreePooledSubchunk QuestSubchunk(out GameObject symbol)
	{
		GameObject sub = Make("Quest Subchunk");
		sub.active = false;
		symbol = Make("Quest Symbol", sub);
		symbol.layer = 8;
		Add<BoxCollider>(symbol);
		GameObject block = Make("Block", symbol);
		Add<QuestBlock>(block);
		foreach (Quest.Object o in new[] { Quest.Object.BlueRock, Quest.Object.Pit })
			Add<QuestFeedbackIcon>(Make(o.ToString(), block), "questObjective", o);
		Add<SymbolQuest>(symbol);
		TreePooledSubchunk pooled = Add<TreePooledSubchunk>(sub);
		sub.active = true;
		return pooled;
	}

	/// <summary>A bustable obstacle in a chunk, carrying the given bounties and penalties.</summary>
	static GameObject Obstacle(string name, int layer, System.Action<GameObject> parts)
	{
		GameObject go = Make(name, Make("Chunk"));
		go.active = false;
		go.layer = layer;
		Add<BoxCollider>(go);
		parts(go);
		go.active = true;
		// The parts are added while the object is inactive, so all of them are in place when it
		// turns active.
		go.GetComponent<BustHandler>().ResetHandler();
		return go;
	}

	void Hit(GameObject go)
	{
		// Resetting first lets the same obstacle be busted again, as the repeated rock and nuke
		// hits need; objects without a BustHandler skip the reset.
		go.GetComponent<BustHandler>()?.ResetHandler();
		kovo.SendMessage("OnTriggerEnter", go.GetComponent<Collider>());
	}

	/// <summary>Kovo busts the quest symbol of the quest, taking it.</summary>
	void Take(Quest q)
	{
		// Layer 8, as on the course's quest symbol.
		Hit(Obstacle("Quest Symbol", 8, go => Add<BountyAddQuest>(go, "questID", q.questID)));
	}

	/// <summary>Kovo busts a piece whose bounty gives the quest's objective the points it lacks.</summary>
	void Complete(Quest q)
	{
		// The bounty carries exactly the missing points, so one bust completes the quest at
		// whatever target the difficulty set.
		Hit(Obstacle("Pickup", 8, go => Add<BountyQuest>(go, "questType", q.type, "questObject", q.questObject,
			"points", q.requiredPoints - q.currentPoints)));
		// Completion lands a frame after the points do; the callers assert on it only after this
		// frame.
		Frames(1);
	}

	void TouchZone(GameObject zone)
	{
		kovo.SendMessage("OnTriggerEnter", zone.GetComponent<Collider>());
		kovo.SendMessage("OnTriggerExit", zone.GetComponent<Collider>());
	}

	/// <summary>The achievement popup window, tagged as CheevoPop finds it, inside its panel.</summary>
	static GameObject CheevoWindow()
	{
		GameObject panel = Make("AchievementPopup Panel");
		GameObject window = Make("Achievement Window", panel);
		window.tag = "CheevoWindow";
		Add<AudioSource>(window);
		Add<UILabel>(Make("Title", window));
		Add<UILabel>(Make("Desc", window));
		Add<UITexture>(Make("Texture", window), "mMaterial", new Material());
		return panel;
	}

	/// <summary>Marks the first n quests of a world completed in the profile, as earlier runs did.</summary>
	static void Completed(LevelType world, int n, Quest.State state)
	{
		// GetRange throws if the world has fewer than n quests.
		foreach (Quest q in QuestManager.GetQuestsByLevel(world).GetRange(0, n))
			Profile.current.PromoteQuest(q.questID, state);
	}

	static Quest Mine(Quest.Type type, Quest.Object o)
	{
		return QuestManager.GetQuestsByLevel(LevelType.Mine).Find(q => q.type == type && q.questObject == o);
	}
	#endregion

	#region quests
	[Fact]
	public void QuestSpawnsInTheCourse_IsTakenByABust_CompletesByBountiesAndIsSaved()
	{
		Level();
		Frames(1);
		TreePooledSubchunk sub = QuestSubchunk(out GameObject symbol);
		sub.PostRemovedFromPool(0f);

		Quest quest = QuestManager.GetQuestsByLevel(LevelType.Mine)[0];
		Assert.Equal(Quest.Type.Bust, quest.type);
		Assert.True(symbol.active);
		Assert.True(quest.isAllocated);
		Assert.Equal(quest.questID, symbol.GetComponent<BountyAddQuest>().questID);

		Hit(symbol);
		Assert.Contains(quest, handler.activeQuests);
		Assert.False(quest.isAllocated);
		Assert.True(Assert.Single(QuestLog.GetActiveEntries()).gameObject.active);
		Assert.Equal(quest.title, GameObject.Find("Quest Dialog Panel").transform.Find("Title").GetComponent<UILabel>().text);

		GameObject rock = Obstacle("Blue Rock", 8, go => Add<BountyQuest>(go, "questType", Quest.Type.Bust, "questObject", Quest.Object.BlueRock));
		for (int i = 0; i < quest.requiredPointsEasy; i++) Hit(rock);
		Frames(2);

		Assert.DoesNotContain(quest, handler.activeQuests);
		Assert.Empty(QuestLog.GetActiveEntries());
		Assert.Equal(Quest.State.CompletedEasy, Profile.current.GetQuestDataByID(quest.questID).state);
		Assert.Equal(1, QuestManager.CountCompletedByLevel(LevelType.Mine, Difficulty.Easy));
		Assert.Equal(1u, ScoreScreen.questsBeaten);
		// Taken off as an abandoned quest is: its chunk weight goes with it.
		Assert.Equal(QuestHandler.GENERAL_SET_WEIGHT, Get<float>(handler, "totalWeight"), 4);
		Assert.DoesNotContain("Error:", Log);

		// Saved: the profile written and read back gives the quest its state again.
		Profile.SaveProfile();
		// Resetting the in-memory state first proves the loaded profile, not the quest object,
		// restores it.
		quest.ResetProgressState();
		Profile.LoadProfile("default");
		Assert.Equal(Quest.State.CompletedEasy, quest.progressState);
	}

	[Fact]
	public void TimersZonesAndPenalties_MoveTheActiveQuestsPoints()
	{
		Level();
		Quest noDamage = Mine(Quest.Type.Timed, Quest.Object.NoDamage), pit = Mine(Quest.Type.Jump, Quest.Object.Pit);
		Take(noDamage);
		Take(pit);
		// After 95 undamaged frames the no-damage timer has counted 3 points.
		Frames(95);
		Assert.Equal(3, noDamage.currentPoints);
		// A hit Kovo survives starts the no-damage timer again.
		Hit(Obstacle("Wall", 9, go => Add<PenaltyDamage>(go)));
		Assert.Equal(0, noDamage.currentPoints);

		GameObject zone = Make("Pit Zone");
		zone.layer = 16;
		Add<BoxCollider>(zone);
		Add<ZoneQuest>(zone, "questType", Quest.Type.Jump, "questObject", Quest.Object.Pit);
		Add<ZoneHandler>(zone);
		TouchZone(zone);
		Assert.Equal(1, pit.currentPoints);
		Hit(Obstacle("Red Rock", 9, go => Add<PenaltyQuest>(go, "questType", Quest.Type.Jump, "questObject", Quest.Object.Pit)));
		Assert.Equal(0, pit.currentPoints);
		// From zero after the penalty, two touches complete the pit quest, so its easy target is
		// two points.
		TouchZone(zone);
		TouchZone(zone);
		Frames(1);
		Assert.Equal(Quest.State.CompletedEasy, pit.progressState);
		Assert.DoesNotContain(pit, handler.activeQuests);
		Assert.Contains(noDamage, handler.activeQuests);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void OnHardAQuestDoneOnEasyComesBack_WithTheHardTarget()
	{
		Level(Difficulty.Hard);
		Quest first = QuestManager.GetQuestsByLevel(LevelType.Mine)[0];
		Completed(LevelType.Mine, 1, Quest.State.CompletedEasy);
		Assert.Same(first, handler.PickNextQuest());
		Take(first);
		// On Hard, a quest already done on easy asks for its medium target.
		Assert.Equal(first.requiredPointsMedium, first.requiredPoints);
		Complete(first);
		Assert.Equal(Quest.State.CompletedMedium, first.progressState);
		// Counts are cumulative: the medium completion counts under both Easy and Hard, but not
		// Insane.
		Assert.Equal(1, QuestManager.CountCompletedByLevel(LevelType.Mine, Difficulty.Easy));
		Assert.Equal(1, QuestManager.CountCompletedByLevel(LevelType.Mine, Difficulty.Hard));
		Assert.Equal(0, QuestManager.CountCompletedByLevel(LevelType.Mine, Difficulty.Insane));
		Assert.NotSame(first, handler.PickNextQuest());

		// Taken and done again on easy, it keeps its better completion.
		Level();
		Take(first);
		Complete(first);
		// A later easy completion does not lower the stored state.
		Assert.Equal(Quest.State.CompletedMedium, Profile.current.GetQuestDataByID(first.questID).state);
	}

	[Fact]
	public void AQuestAbandonedFromThePausedLog_IsLockedAndFreesItsSlot()
	{
		Level();
		GameObject pause = Make("Pause Menu");
		Add<ColliderToggle>(pause);
		PauseMenu menu = Add<PauseMenu>(pause);
		Add<ColliderToggle>(GameObject.Find("Quest Log"));
		Quest a = Mine(Quest.Type.Bust, Quest.Object.BlueRock), b = Mine(Quest.Type.Jump, Quest.Object.Pit);
		Take(a);
		Take(b);
		// With two quests active no further quest spawns; abandoning one frees a slot.
		Assert.False(handler.ShouldSpawnQuest());

		menu.SendMessage("OnPause", true);
		Assert.Equal(0f, Time.timeScale);
		QuestLogEntry entry = QuestLog.GetActiveEntries().Find(e => e.quest == a);
		// While paused, the Remove button's collider is enabled so the entry can be removed.
		Assert.True(entry.transform.Find("Remove").GetComponent<Collider>().enabled);
		entry.gameObject.SendMessage("OnRemove");
		menu.SendMessage("OnPause", false);

		Assert.DoesNotContain(a, handler.activeQuests);
		Assert.True(a.isLocked);
		Assert.Single(QuestLog.GetActiveEntries());
		// Its sound object goes with it: b's two sources stay.
		Frames(1);
		// Only b's two FeedbackObject sources remain after a's are removed.
		Assert.Equal(2, System.Array.FindAll(Object.FindSceneObjectsOfType(typeof(AudioSource)), o => o.name == "FeedbackObject").Length);
		Assert.True(handler.ShouldSpawnQuest());
		// Locked a is skipped, so the next pick is the red-rock dodge quest.
		Assert.Same(Mine(Quest.Type.Dodge, Quest.Object.RedRock), handler.PickNextQuest());
		Assert.DoesNotContain("Error:", Log);
	}
	#endregion

	#region tutorial
	[Fact]
	public void TutorialQuest_EscapeLeavesIt_ElseItStepsThroughItsSixKeyPromptsAndEnds_ThenQuestsSpawnAgain()
	{
		Level();
		GameObject feedback = Make("Feedback Panel");
		Add<AudioSource>(feedback);
		Add<ActivateChildrenToggle>(feedback);
		Add<HUDFeedback>(feedback);
		UILabel title = Add<UILabel>(Make("TitleLabel", feedback));
		Add<UILabel>(Make("DescriptionLabel", feedback));
		GameObject[] prompts = new GameObject[6];
		for (int i = 0; i < prompts.Length; i++) prompts[i] = Make("Prompt" + i);
		System.Func<GameObject> begin = () => {
			GameObject go = Make("Tutorial");
			Add<QuestTutorial>(go, "TutorialAssets", prompts, "ReadyGo", Make("ReadyGo"), "EscapeGraphic", Make("Escape"));
			Frames(1);
			// The first prompt stays hidden until T starts the tutorial.
			Assert.False(prompts[0].active);
			Press(KeyCode.T);
			Assert.True(QuestTutorial.TutorialActive);
			Assert.True(prompts[0].active);
			return go;
		};
		Quest quest = QuestManager.GetTutorialQuest();
		begin();
		Assert.Contains(quest, handler.activeQuests);
		Assert.False(handler.ShouldSpawnQuest());
		// The arrows step as A and D do: right is no left step.
		Press(KeyCode.RightArrow);
		Frames(10);
		Assert.Equal(0, quest.currentPoints);
		Press(KeyCode.LeftArrow);
		Frames(10);
		Assert.Equal(1, quest.currentPoints);

		Press(KeyCode.Escape);
		Assert.False(QuestTutorial.TutorialActive);
		Assert.False(prompts[0].active);
		Assert.DoesNotContain(quest, handler.activeQuests);
		Assert.True(handler.ShouldSpawnQuest());

		GameObject tutorial = begin();
		KeyCode[] steps = { KeyCode.A, KeyCode.D, KeyCode.Space, KeyCode.W, KeyCode.S, KeyCode.Tab };
		for (int i = 0; i < steps.Length; i++) {
			Press(steps[i]);
			Frames(10);
			Assert.Equal(i + 1, quest.currentPoints);
			Assert.False(prompts[i].active);
			// The sixth prompt has no successor to show.
			if (i < 5) Assert.True(prompts[i + 1].active);
		}
		Assert.False(QuestTutorial.TutorialActive);
		Assert.False(tutorial.active);
		Assert.Equal("Tutorial Complete", title.text);
		Frames(1);
		Assert.Equal(Quest.State.CompletedEasy, quest.progressState);
		Assert.DoesNotContain(quest, handler.activeQuests);
		Assert.True(handler.ShouldSpawnQuest());
		Assert.DoesNotContain("Error:", Log);
	}

	static void Press(KeyCode key)
	{
		Engine.HoldKey(key, true);
		// The key is released even if the frame throws, so it is not still held in later presses
		// or tests.
		try { Frames(1); } finally { Engine.HoldKey(key, false); }
	}
	#endregion

	#region achievements
	[Fact]
	public void BustPointsUnlockAnAchievement_IntoTheSavedProfile_WithItsPopup()
	{
		Level();
		GameObject panel = CheevoWindow();
		// Each bust adds 40 nukes: 40 stays under the gate for cheevo 41, 80 reaches it, and the
		// third bust makes 120 with no second unlock.
		GameObject nuke = Obstacle("Nuke", 8, go => Add<BountyCheevoStat>(go, "stat", CheevoType.Nukes, "points", 40));
		Hit(nuke);
		Assert.DoesNotContain(41, Profile.current.cheevos);
		Hit(nuke);
		Assert.Contains(41, Profile.current.cheevos);
		Assert.Equal(Localizer.GiveText("CHEEVO_NUKES", null), panel.transform.Find("Achievement Window/Title").GetComponent<UILabel>().text);
		// The popup slides in from its start at 0.85.
		Frames(1);
		// The popup starts at 0.85, is at -0.45 after 30 frames and back at 0.8 after 120.
		Assert.InRange(panel.transform.localPosition.x, 0.8f, 0.85f);
		Frames(29);
		Assert.Equal(-0.45f, panel.transform.localPosition.x, 2);
		Frames(90);
		Assert.Equal(0.8f, panel.transform.localPosition.x, 2);
		Hit(nuke);
		Assert.Single(Profile.current.cheevos);
		Assert.DoesNotContain("Error:", Log);

		Profile.SaveProfile();
		// With _current cleared, Profile.current has to come from the saved data, which holds both
		// the cheevo and the 120 nukes.
		Set(typeof(Profile), "_current", null);
		Assert.Contains(41, Profile.current.cheevos);
		Assert.Equal(120, Profile.current.nukes);
	}

	[Fact]
	public void ASingleAchievementNeedsOneAwardAtItsGate()
	{
		CheevoWindow();
		// Three awards of 74 make 222 but unlock nothing, so points are not summed here: one award
		// has to reach 75 on its own.
		for (int i = 0; i < 3; i++) CheevoManager.AddPoints(CheevoType.HighCombo, 74);
		Assert.Empty(Profile.current.cheevos);
		// A single award of 75 reaches the gate and unlocks cheevo 22.
		CheevoManager.AddPoints(CheevoType.HighCombo, 75);
		Assert.Equal(new[] { 22 }, Profile.current.cheevos);
	}

	[Fact]
	public void TheThirtiethQuestInTheLastCoreWorld_UnlocksAllQuestsAndLoadsTheFinale()
	{
		Level();
		CheevoWindow();
		// Engineering and Orbit are full at 30; the mine's 30th quest is the one completed below.
		Completed(LevelType.Engineering, 30, Quest.State.CompletedEasy);
		Completed(LevelType.Orbit, 30, Quest.State.CompletedHard);
		Completed(LevelType.Mine, 29, Quest.State.CompletedEasy);
		Quest last = handler.PickNextQuest();
		Take(last);
		Complete(last);

		Assert.Contains(11, Profile.current.cheevos);	// all quests
		Assert.Contains(10, Profile.current.cheevos);	// half the quests
		Assert.Contains(15, Profile.current.cheevos);	// the mine cleared
		// Gold needs the mine's survival score as well as its cleared quests.
		Assert.DoesNotContain(12, Profile.current.cheevos);	// gold needs the mine's score too
		Assert.True(LevelManager.shouldLoadFinalCutscene);
		LevelManager.GotoLevel(LevelType.Mine);
		Frames(1);
		// With the flag set, going to the mine loads the finale instead, and the flag is cleared.
		Assert.Equal(LevelManager.FINAL, Application.loadedLevelName);
		Assert.False(LevelManager.shouldLoadFinalCutscene);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void TheFinaleStaysLocked_WhileACoreWorldHasFewerThanThirtyQuests()
	{
		Completed(LevelType.Engineering, 30, Quest.State.CompletedEasy);
		Completed(LevelType.Orbit, 30, Quest.State.CompletedHard);
		Completed(LevelType.Mine, 29, Quest.State.CompletedEasy);
		// The flag is set by hand; with the mine at 29 the menu still loads and the flag is
		// cleared.
		LevelManager.shouldLoadFinalCutscene = true;
		LevelManager.GotoLevel(LevelType.Menu);
		Frames(1);
		Assert.Equal(LevelManager.MENU, Application.loadedLevelName);
		Assert.False(LevelManager.shouldLoadFinalCutscene);
	}

	[Fact]
	public void ASurvivalScore_UnlocksTheScoreAchievements_AndGoldWithAClearedWorld()
	{
		CheevoWindow();
		Completed(LevelType.Mine, 30, Quest.State.CompletedEasy);
		CheevoManager.CheevoSurvivalScore(200000, LevelType.Transition);
		// A score in Transition unlocks only the shared score cheevos, none for a world.
		Assert.Equal(new[] { 37, 40 }, Profile.current.cheevos);	// two shared scores; no world counted

		CheevoManager.CheevoSurvivalScore(500000, LevelType.Mine);
		Assert.Contains(39, Profile.current.cheevos);	// a shared score
		Assert.Contains(53, Profile.current.cheevos);	// the mine's score
		Assert.Contains(15, Profile.current.cheevos);	// the mine cleared
		Assert.Contains(12, Profile.current.cheevos);	// gold: score and cleared
		Assert.DoesNotContain(54, Profile.current.cheevos);
		// 49 is not unlocked by a score alone.
		Assert.DoesNotContain(49, Profile.current.cheevos);	// a score is no quest
	}
	#endregion
}
