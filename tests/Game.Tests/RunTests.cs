using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A run. The tests play the engine: they build the mine level's objects, hold keys, move Kovo by
/// his rigidbody's velocity after each physics step and deliver the triggers physics would.
/// </summary>
public class RunTests : Harness
{
	/// <summary>
	/// Level() loads this unless a test sets level first, as the transition test does.
	/// </summary>
	const string MINE = "SubChunks_Mine_SA";
	/// <summary>
	/// One physics step of 0.02 s, so 50 steps are one second of play and Kovo moves velocity ×
	/// 0.02 per step.
	/// </summary>
	const float STEP = 0.02f;
	GameObject kovo;
	RestartPanel restart;
	string level = MINE;

	KovoFinder K { get { return KovoFinder.instance; } }

	#region scene
	/// <summary>The mine level as loaded: course chunks (pool IDs), ground, camera, Kovo tagged Player with the
	/// components KovoFinder finds, and the music manager.</summary>
	KovoCollision Level(int difficulty = 0, GameMode mode = GameMode.Survival, params int[] chunks)
	{
		Application.LoadLevel(level);
		Set(typeof(LevelManager), "mCurrentLevelName", level);
		// Mode and difficulty are set before any of Kovo's components exist.
		LevelManager.mode = mode;
		Profile.current.difficulty = difficulty;

		// With no IDs given, a single chunk with pool ID 1000 makes up the course.
		foreach (int id in chunks.Length > 0 ? chunks : new[] { 1000 })
			Add<TreePooledChunk>(Make("Chunk" + id), "ID", id);
		// Layer 13, centred at z 5000 and 10000 long, so the ground spans z 0 to 10000 with its
		// top at y 1.
		Box(Make("Ground"), 13, new Vector3(0f, 0.5f, 5000f), new Vector3(6f, 1f, 10000f));
		Add<Camera>(Make("Camera")).tag = "MainCamera";
		Add<PanelRoot>(Make("Panels"));
		GameObject tip = Make("Deathtip");
		Add<DeathtipDialog>(tip, "title", Add<UILabel>(Make("Tip", tip)), "description", Add<UILabel>(Make("Text", tip)),
			"deathtipsCheckbox", Add<UICheckbox>(Make("Tips", tip)), "pauseMenu", Add<PauseMenu>(Make("Pause")));
		restart = Add<RestartPanel>(Make("Restart"));
		Make("AchievementPopup Panel");
		GameObject pop = Make("CheevoPop");
		pop.tag = "CheevoWindow";
		Add<UILabel>(Make("Title", pop));
		Add<UILabel>(Make("Desc", pop));
		Add<UITexture>(Make("Texture", pop), "mMaterial", new Material());

		kovo = Kovo();
		kovo.transform.Find("FX").audio.clip = new AudioClip();
		Add<BoxCollider>(kovo).size = new Vector3(0.8f, 1.8f, 0.8f);
		Add<Rigidbody>(kovo);
		Add<KovoCollision>(kovo);
		Add<KovoMovement>(kovo);
		Add<KovoLane>(kovo);
		Add<KovoCamera_Standalone>(kovo);
		Add<KovoDifficulty>(kovo);
		Add<KovoChunkFinder>(kovo);
		Add<KovoDistanceMilestones>(kovo);
		Add<ParticleRoot>(kovo);
		// Kovo is activated only once all his components are in place.
		kovo.active = true;

		GameObject music = Make("Music");
		music.tag = "MusicManager";
		Add<EndlessMusicManager>(music, "masterStem", Stem<MasterStem>(music, "Master", true),
			"slaveStems", new[] { Stem<SlaveStem>(music, "Drums", false), Stem<SlaveStem>(music, "Bass", false) },
			"cueList", new TextAsset { mText = "0,0,0,1000,0,1,2000,1,0" });
		return kovo.GetComponent<KovoCollision>();
	}

	static T Stem<T>(GameObject music, string name, bool playOnAwake) where T : Stem
	{
		GameObject go = Make(name, music);
		// Inactive while the clip and fields are set, so the stem wakes with playOnAwake and its
		// clip already there.
		go.active = false;
		Add<AudioSource>(go).clip = new AudioClip();
		T stem = Add<T>(go, "playOnAwake", playOnAwake);
		go.active = true;
		return stem;
	}

	static void Box(GameObject go, int layer, Vector3 at, Vector3 size)
	{
		go.layer = layer;
		go.transform.position = at;
		Add<BoxCollider>(go).size = size;
	}

	/// <summary>A piece of the course at (x, 2, z) on the layer with the given parts; its colliders are on, as when
	/// the pool hands out the chunk holding it.</summary>
	static BustHandler Piece(int layer, float x, float z, System.Action<GameObject> parts)
	{
		GameObject go = Make("Piece");
		// Parts are added while the piece is inactive; a BustHandler is added only if the parts
		// brought none, and it is reset after activation.
		go.active = false;
		Box(go, layer, new Vector3(x, 2f, z), Vector3.one);
		parts(go);
		BustHandler bh = go.GetComponent<BustHandler>() ?? Add<BustHandler>(go);
		go.active = true;
		bh.ResetHandler();
		return bh;
	}

	/// <summary>A trigger zone (layer 16) from z to z + length with the given effects.</summary>
	static ZoneHandler Zone(float z, float length, System.Action<GameObject> effects)
	{
		GameObject go = Make("Zone");
		go.active = false;
		// Centred at z + length / 2, so Zone(0, 40, …) spans z 0 to 40.
		Box(go, 16, new Vector3(0f, 2f, z + length / 2f), new Vector3(4f, 4f, length));
		effects(go);
		go.active = true;
		return go.GetComponent<ZoneHandler>();
	}

	/// <summary>Kovo runs into the collider, as the physics engine reports it.</summary>
	void Touch(Component other, string message = "OnTriggerEnter")
	{
		kovo.GetComponent<KovoCollision>().SendMessage(message, other.collider);
	}

	/// <summary>Physics steps: the engine's frame, then Kovo moved by his velocity as the physics engine would.</summary>
	void Run(int steps)
	{
		for (int i = 0; i < steps; i++) {
			Engine.RunFrame(STEP);
			// Skipped once Kovo is destroyed or inactive, as after a death, while the engine keeps
			// stepping.
			if (kovo != null && kovo.active)
				kovo.transform.position += kovo.GetComponent<Rigidbody>().velocity * STEP;
		}
	}

	bool RunUntil(System.Func<bool> done, int max)
	{
		// done is checked before each step, so a condition that already holds costs no step; at
		// most max steps run.
		for (int i = 0; i < max && !done(); i++)
			Run(1);
		return done();
	}

	void Hold(KeyCode key, int steps)
	{
		Engine.HoldKey(key, true);
		Run(steps);
		Engine.HoldKey(key, false);
	}
	#endregion

	#region course
	[Fact]
	public void CourseIsPlacedAheadAndRecycled()
	{
		Level(0, GameMode.Survival, 1000, 1009);
		Run(20);
		List<float> ahead = Ahead();
		Assert.Equal(20.48f, ahead[0], 2);
		// The first chunk sits at 20.48, half of the 40.96 spacing, so it spans z 0 to 40.96 and
		// the course reaches past z 204.
		Assert.True(ahead.Last() + 20.48f > 204f);

		Engine.HoldKey(KeyCode.W, true);
		Run(2500);
		float z = kovo.transform.position.z;
		ahead = Ahead();
		// Kovo stays within half a chunk (20.48) of his current chunk's centre.
		Assert.InRange(z - ahead[0], -20.5f, 20.5f);
		Assert.True(ahead.Last() - z > 150f);
		for (int i = 1; i < ahead.Count; i++)
			Assert.Equal(40.96f, ahead[i] - ahead[i - 1], 2);
		List<TreePooledChunk> all = Object.FindSceneObjectsOfType(typeof(TreePooledChunk)).Cast<TreePooledChunk>().ToList();
		// Unplaced chunks sit at z 0; every placed one is no more than 200 behind Kovo.
		Assert.All(all, c => Assert.True(c.transform.position.z == 0f || c.transform.position.z > z - 200f));
		// Fewer chunk objects than slots up to the last one, so chunks behind were reused.
		Assert.True(all.Count < ahead.Last() / 40.96f);
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>Where the chunks from Kovo's current one onwards sit.</summary>
	List<float> Ahead()
	{
		List<float> z = new List<float>();
		TreePooledChunk c = K.kovoChunkFinder.currentChunk;
		// Both Kovo's chunk and the last spawned chunk are included.
		for (z.Add(c.transform.position.z); c != K.endlessHandler.agent.lastChildSpawned; z.Add(c.transform.position.z))
			c = c.next;
		return z;
	}

	[Fact]
	public void ChunksArePickedByTheirVariantWeight()
	{
		Level(0, GameMode.Survival, 1000, 1009);
		Run(20);
		// A speed bonus of 1000 carries Kovo past hundreds of chunk slots in 500 steps.
		Touch(Zone(0f, 100000f, z => Add<ZoneSpeed>(z, "amount", 1000f)));
		Dictionary<float, int> placed = new Dictionary<float, int>();
		for (int i = 0; i < 500; i++) {
			Run(1);
			TreePooledAbstract last = K.endlessHandler.agent.lastChildSpawned;
			// Keyed by position, so a slot is counted once even when no new chunk spawned that
			// step.
			placed[last.transform.position.z] = last.ID;
		}
		// With those weights 1009 should take 1.5 / 2.1 ≈ 0.71 of the slots.
		Assert.True(placed.Count > 200);
		// Variant digit 9 weighs 1.0 + 0.5, digit 0 weighs 0.1 + 0.5.
		Assert.InRange(placed.Values.Count(id => id == 1009) / (float)placed.Count, 0.6f, 0.83f);
	}

	[Fact]
	public void TheTransitionCourseHoldsEachWorldsChunksOnce()
	{
		level = LevelManager.TRANSITION;
		Level(0, GameMode.Survival, 1009, 3009, 4009, 5009);
		Run(1);
		List<TreeContainerLink> links = Get<Dictionary<int, TreeContainerSet>>(K.endlessHandler.agent, "setMap")[TreeRoot.GENERAL_SET].links;
		Assert.Equal(new[] { 1009, 3009, 4009, 5009 }, links.Select(l => l.target.poolID).OrderBy(id => id));
	}

	[Theory]
	[InlineData(GameMode.Survival, 81.92f)]
	[InlineData(GameMode.Quest, 122.88f)]
	public void SubchunksFillChunksOnlyPastTheModesStart(GameMode mode, float first)
	{
		Level(0, mode);
		Add<TreePooledSubchunk>(Make("Sub"), "ID", 1000, "subchunkLength", 20.48f);
		Run(40);
		List<float> placed = Object.FindSceneObjectsOfType(typeof(TreePooledSubchunk)).Cast<TreePooledSubchunk>()
			.Select(c => c.transform.position.z).Where(z => z > 0f).OrderBy(z => z).ToList();
		// Survival starts filling at 81.92 (two chunk lengths), Quest at 122.88 (three).
		Assert.Equal(first, placed[0], 2);
		// Two fill each chunk, the second ending where the chunk ends.
		for (int i = 1; i < placed.Count; i++)
			Assert.Equal(20.48f, placed[i] - placed[i - 1], 2);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(2, true)]
	public void ChunkPartsShowByDifficulty(int difficulty, bool shown)
	{
		Level(difficulty);
		Add<SymbolDifficulty>(Make("Rocks", GameObject.Find("Chunk1000")), "percentEasy", 0f, "percentHard", 2f);
		Run(20);
		List<SymbolDifficulty> placed = Object.FindSceneObjectsOfType(typeof(SymbolDifficulty)).Cast<SymbolDifficulty>()
			.Where(r => r.transform.position.z > 0f).ToList();
		Assert.True(placed.Count >= 4);
		// At difficulty 0 these parts stay hidden, at 2 they show.
		Assert.All(placed, r => Assert.Equal(shown, r.gameObject.active));
	}

	[Fact]
	public void MoversStartAgainFromTheirPlaceWhenReenabled()
	{
		Level();
		Vector3 spot = new Vector3(0f, 2f, 50f);
		System.Func<string, GameObject> placed = name => { GameObject go = Make(name); go.transform.position = spot; return go; };
		Sleeper[] movers = { Add<Mover>(placed("Mover"), "moveAxis", Mover.MoveAxis.Y), Add<MoverForkLift>(placed("Lift")),
			Add<MoverPanelPopUp>(placed("Panel"), "initialStart", 0f), Add<MoverCompactor>(placed("Compactor"), "initialStart", 0f) };
		// 125 steps are 2.5 s, long enough for every mover to leave its spot.
		Run(125);
		Assert.All(movers, m => Assert.NotEqual(spot, m.transform.position));
		// Disabling and re-enabling must return each mover to its spot within one step.
		foreach (Sleeper m in movers) {
			m.enabled = false;
			m.enabled = true;
		}
		Run(1);
		Assert.All(movers, m => Assert.InRange((spot - m.transform.position).magnitude, 0f, 0.05f));
	}
	#endregion

	#region steering
	[Fact]
	public void KeysRushBrakeJumpSwitchLaneAndCamera()
	{
		Level();
		Run(10);
		KovoRush rush = K.kovoRush;
		Engine.HoldKey(KeyCode.W, true);
		Run(5);
		Assert.True(rush.isRushing);
		// Rushing runs at 1.33 × velocity, braking at 0.4 ×.
		Assert.Equal(rush.velocity * 1.33f, rush.actualSpeed, 3);
		Engine.HoldKey(KeyCode.W, false);
		Engine.HoldKey(KeyCode.S, true);
		Run(5);
		Assert.True(rush.isBraking && !rush.isRushing);
		Assert.Equal(rush.velocity * 0.4f, rush.actualSpeed, 3);
		Assert.True(rush.brakeTime < 1f);
		Engine.HoldKey(KeyCode.S, false);

		float ground = kovo.transform.position.y;
		Hold(KeyCode.Space, 2);
		Run(20);
		Assert.True(kovo.transform.position.y > ground + 1f);
		Run(60);
		Assert.True(K.kovoJump.isGrounded);

		Hold(KeyCode.D, 15);
		// Lanes are 1.5 apart: 15 steps of D reach x 1.5, 8 of A return to 0.
		Assert.Equal(1.5f, kovo.transform.position.x, 3);
		Hold(KeyCode.A, 8);
		Assert.Equal(0f, kovo.transform.position.x, 3);
		// A touch on the right part of the screen switches right, as D does.
		Engine.SetTouches(new Touch(new Vector2(Screen.width * 0.75f, 10f), TouchPhase.Began));
		Run(1);
		Engine.SetTouches();
		Run(12);
		Assert.Equal(1.5f, kovo.transform.position.x, 3);

		Hold(KeyCode.Tab, 2);
		Assert.True(Profile.current.camAngled);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void LaneSwitchStopsAtTheEdgeAndAtAWallBeside()
	{
		Level();
		Run(5);
		Hold(KeyCode.D, 8);
		// A second switch right from x 1.5 stays at the edge.
		Hold(KeyCode.D, 8);
		Assert.Equal(1.5f, kovo.transform.position.x, 3);
		// The wall spans x 0.4 to 0.8 and z − 1 to z + 9, between Kovo and the middle lane, so the
		// switch left is refused.
		Box(Make("Wall"), 13, new Vector3(0.6f, 2f, kovo.transform.position.z + 4f), new Vector3(0.4f, 2f, 10f));
		Hold(KeyCode.A, 8);
		Assert.Equal(1.5f, kovo.transform.position.x, 3);
		// The wall is left behind before the switch is tried again.
		Run(40);
		Hold(KeyCode.A, 8);
		Assert.Equal(0f, kovo.transform.position.x, 3);
	}

	[Fact]
	public void LaneSwitchHeldByAWallOnItsLastStepEndsInTheLaneAndKovoStepsOntoALedge()
	{
		Level();
		Run(5);
		// At a 0.04 physics step the last step of a switch still moves; a wall comes beside the new lane just before it.
		Time.fixedDeltaTime = 0.04f;
		try {
			Hold(KeyCode.A, 6);
			Box(Make("Wall"), 13, new Vector3(-2f, 2f, kovo.transform.position.z + 0.5f), new Vector3(0.4f, 2f, 2f));
			Run(40);
		} finally { Time.fixedDeltaTime = STEP; }
		Assert.Equal(-1.5f, kovo.transform.position.x, 3);
		// In a speed zone Kovo's own wall check meets a ledge he grazes just beyond the reach of the rush's check.
		Touch(Zone(kovo.transform.position.z, 100f, z => Add<ZoneSpeed>(z, "amount", 40f)));
		Run(1);
		// Where Kovo's front will be after one more step; the ledge starts there and spans y 1 to
		// 2.5, so standing on it puts him above 2.5.
		float face = kovo.transform.position.z + K.kovoRush.velocity * STEP + 0.85f;
		Box(Make("Ledge"), 13, new Vector3(-1.5f, 1.75f, face + 10f), new Vector3(1f, 1.5f, 20f));
		Assert.True(RunUntil(() => kovo.transform.position.y > 2.5f, 30));
		Assert.True(K.kovoHealth.isAlive);
	}
	#endregion

	#region busting
	[Fact]
	public void BustingAPieceRunsItsBounties()
	{
		KovoCollision kc = Level(1);
		Run(5);
		GameObject group = Make("Group");
		GameObject node = Make("Gem", group);
		Add<HiddenNode>(node);
		Add<HiddenGroup>(group);
		node.active = false;
		BustHandler rock = Piece(9, 0f, 5f, p => Add<PenaltyDamage>(p, "amount", 50f));
		BustHandler piece = Piece(8, 0f, 6f, p => {
			p.transform.parent = group.transform;
			Add<BountyScore>(p, "amount", 50f);
			Add<BountyCombo>(p);
			Add<BountyMultiplier>(p, "amount", 1f);
			Add<BountyHealth>(p, "amount", 5f);
			Add<BountyUnhideGroup>(p);
			Add<BountyScorbSound>(p);
			Add<BountyBustSound>(p, "bustClipList", new List<AudioClip> { new AudioClip() });
		});
		BustHandler flip = Piece(8, 0f, 7f, p => Add<BountyGravity>(p));
		BustHandler jump = Piece(8, 0f, 8f, p => Add<BountyForceJump>(p));

		Touch(rock);
		// Difficulty 1 starts at 100 health, so 50 damage leaves 50.
		Assert.Equal(50f, kc.kovoHealth.current);
		Engine.HoldKey(KeyCode.W, true);
		// Held so the busts below happen while rushing.
		Run(2);
		Touch(piece);
		Touch(piece);
		Assert.Equal(100f * 2f, kc.kovoScore.currentScore);
		Assert.Equal(2f, kc.kovoScore.bustCombo);
		Assert.Equal(2f, kc.kovoScore.multiplier);
		// Health rose by 5 only once: the second touch on the busted piece ran no bounties again.
		Assert.Equal(55f, kc.kovoHealth.current);
		Assert.True(piece.isBusted && !piece.collider.enabled);
		// A busted piece is moved to z −10.
		Assert.Equal(-10f, piece.transform.position.z);
		Assert.True(node.active);
		Assert.True(K.kovoFeedbackManager.scorbAudioSource.isPlaying);
		Assert.NotNull(GameObject.Find("BustSoundLeftBehind"));

		Touch(jump);
		Assert.Equal(6f, K.kovoJump.velocity);
		Touch(flip);
		Assert.True(K.kovoJump.isFlipped && Physics.gravity.y > 0f);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void DynamiteBustsOnlyThePiecesAheadAsKovoNears()
	{
		Level();
		Run(5);
		BustHandler near = Piece(8, 0f, 30f, p => { }), far = Piece(9, 0f, 60f, p => { });
		BustHandler behind = Piece(8, 0f, -20f, p => { }), beside = Piece(8, 1.5f, 3f, p => { });
		Touch(Piece(8, 0f, 10f, p => Add<BountyDynamiteLong>(p)));
		Run(1);
		Assert.False(behind.isBusted || beside.isBusted || near.isBusted);
		Assert.True(RunUntil(() => near.isBusted, 200));
		// The dynamite busts the piece at z 30 while Kovo is only at 8 to 12, and the one at 60
		// later.
		Assert.InRange(kovo.transform.position.z, 8f, 12f);
		Assert.False(far.isBusted);
		Run(150);
		Assert.True(far.isBusted);
		Assert.False(behind.isBusted || beside.isBusted);
		Assert.Contains("Gonna splode 3 things", Log);
		Assert.DoesNotContain("Error:", Log);
	}
	#endregion

	#region score
	[Fact]
	public void ScoreShowsOnTheHudAndANewHighScoreIsKept()
	{
		Profile.current.GetLevel(LevelType.Mine).score.highest = 150f;
		KovoCollision kc = Level();
		UILabel score = Add<HUDCurrentScore>(Make("Score")).GetComponent<UILabel>();
		UILabel multiplier = Add<HUDMultiplier>(Make("Multiplier")).GetComponent<UILabel>();
		HUDHighScore high = Add<HUDHighScore>(Make("HighScore"));
		high.audio.clip = new AudioClip();
		Run(5);
		Assert.Equal("150", high.GetComponent<UILabel>().text);
		for (int i = 0; i < 2; i++) {
			Touch(Piece(8, 0f, 5f, p => { Add<BountyScore>(p, "amount", 50f); Add<BountyMultiplier>(p, "amount", 1f); }));
			Run(5);
		}
		// The 150 on top of 100 comes from the first bust being made at multiplier 2.
		Assert.Equal(100f + 150f, kc.kovoScore.currentScore);
		Assert.Equal("250", score.text);
		// The multiplier starts at 1 and each bust adds 1, making 3.
		Assert.Equal("3.0x", multiplier.text);
		Assert.Equal("250", high.GetComponent<UILabel>().text);
		Assert.True(high.audio.isPlaying);
		Profile.SaveProfile();
		// Clearing the cached profile makes Profile.current read back the saved one.
		Set(typeof(Profile), "_current", null);
		Assert.Equal(250f, Profile.current.GetLevel(LevelType.Mine).score.highest);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void ComboGrowsOnlyWhileRushingAndAddsToTheMultiplierTimesTheDifficulty()
	{
		KovoScore score = Level(2).kovoScore;
		Run(5);
		System.Func<BustHandler> combo = () => Piece(8, 0f, 5f, p => Add<BountyCombo>(p, "amount", 2f));
		Engine.HoldKey(KeyCode.W, true);
		Run(2);
		Touch(combo());
		// The combo starts at 1 and the bounty adds 2.
		Assert.Equal(3f, score.bustCombo);
		Touch(Piece(8, 0f, 5f, p => Add<BountyScore>(p, "amount", 10f)));
		// At difficulty 2: 10 × (1 + 3) × 5 = 200.
		Assert.Equal(10f * (1f + 3f) * 5f, score.currentScore);
		Engine.HoldKey(KeyCode.W, false);
		Run(2);
		Touch(combo());
		Assert.Equal(1f, score.bustCombo);
	}
	#endregion

	#region damage and death
	[Fact]
	public void HitsLowerHealthUntilKovoDiesAndRestartRespawnsHim()
	{
		KovoCollision kc = Level(1);
		GameObject screen = Make("ScoreScreen");
		Add<ScoreScreen>(screen, "bust_A_Friend", Make("Challenge", screen), "quest", Add<ScoreScreen_Quest>(Make("Quest", screen)));
		GameObject bar = Make("Health"), fill = Make("Fill", bar);
		fill.transform.localScale = new Vector3(300f, 20f, 1f);
		UISlicedSprite[] segments = { Add<UISlicedSprite>(Make("1", fill)), Add<UISlicedSprite>(Make("2", fill)), Add<UISlicedSprite>(Make("3", fill)) };
		Add<HUD>(Make("HUD"), "healthBar", Add<HUDHealthBar>(bar, "foreground", fill.transform, "healthGlow", Add<UISlicedSprite>(Make("Glow", bar))));
		Run(5);
		System.Func<BustHandler> rock = () => Piece(9, 0f, 5f, p => Add<PenaltyDamage>(p, "amount", 60f));
		float speed = kc.kovoRush.velocity;
		Touch(rock());
		// 100 − 60 = 40, so the bar reads 40 / 100 = 0.4.
		Assert.Equal(40f, kc.kovoHealth.current);
		Assert.True(kc.kovoRush.velocity < speed);
		Run(1);
		Assert.Equal(0.4f, bar.GetComponent<HUDHealthBar>().sliderValue);
		Assert.Equal(300f * 0.8f / 2f, segments[0].transform.localScale.x, 3);
		Assert.False(segments[2].gameObject.active);
		// A rock right after a hit does no damage; after 60 steps (1.2 s) the next one kills.
		Touch(rock());
		Assert.Equal(40f, kc.kovoHealth.current);
		Run(60);
		Touch(rock());
		Assert.False(kc.kovoHealth.isAlive);
		Assert.True(KovoRagdoll.poisonPill);
		Assert.False(kc.kovoRush.enabled || K.kovoJump.enabled || kc.enabled);
		Assert.Contains(screen.GetComponent<ScoreScreen>().GetComponents<TimeTrigger>(), t => t.enabled && t.duration == 1.5f);

		// Restarting restores full health, puts Kovo back at (0, 2, 2), rebuilds the course from
		// 20.48 and shows the tip for the rock.
		restart.SendMessage("OnRestart", (object)0);
		Assert.True(kc.kovoHealth.isAlive && kc.kovoRush.enabled && kc.enabled);
		Assert.Equal(100f, kc.kovoHealth.current);
		Assert.Equal(new Vector3(0f, 2f, 2f), kovo.transform.position);
		Assert.Equal(20.48f, Ahead()[0], 2);
		Assert.Equal("Too tough to bust!", GameObject.Find("Tip").GetComponent<UILabel>().text);
		Assert.Equal(0.4f, Time.timeScale);
		Assert.DoesNotContain("Error:", Log);
	}

	[Theory]
	[InlineData(0, 150f, 90f)]
	[InlineData(1, 100f, 40f)]
	[InlineData(2, 50f, 0f)]
	public void HealthAndDamageFollowTheDifficulty(int difficulty, float max, float left)
	{
		KovoHealth health = Level(difficulty).kovoHealth;
		Run(5);
		Assert.Equal(max, health.current);
		Touch(Piece(9, 0f, 5f, p => Add<PenaltyDamage>(p, "amount", 60f)));
		Assert.Equal(left, health.current);
	}

	[Fact]
	public void InAlphaSpeedKovoBustsIndestructiblePiecesUnharmed()
	{
		KovoCollision kc = Level(1);
		Run(5);
		Touch(Piece(8, 0f, 5f, p => Add<BountyAlpha>(p)));
		Run(25);
		// After 25 steps (0.5 s) alpha speed is over 1.2 × velocity.
		Assert.True(kc.kovoRush.actualSpeed > kc.kovoRush.velocity * 1.2f);
		System.Func<BustHandler> rock = () => Piece(9, 0f, 5f, p => { Add<PenaltyDamage>(p, "amount", 60f); Add<BountyScore>(p, "amount", 10f); });
		BustHandler busted = rock();
		Touch(busted);
		Assert.True(busted.isBusted);
		Assert.Equal(100f, kc.kovoHealth.current);
		Assert.Equal(10f * 2f * 2f, kc.kovoScore.currentScore);
		// 200 steps (4 s) later alpha is over and a rock does its full 60.
		Run(200);
		Touch(rock());
		Assert.Equal(40f, kc.kovoHealth.current);
	}
	#endregion

	#region zones
	[Fact]
	public void ZonesActWhenKovoEntersStaysAndLeaves()
	{
		KovoCollision kc = Level(1);
		Run(5);
		ZoneHandler lift = Zone(0f, 40f, z => {
			Add<ZoneSpeed>(z, "amount", 5f);
			Add<ZoneHeight>(z, "goalHeight", 4f, "liftTime", 0.2f);
			Add<ZoneDamage>(z, "hook", ZoneEffectTime.OnExit, "amount", 30f);
		});
		Touch(lift);
		// 15 steps are 0.3 s, past the 0.2 s lift to height 4.
		Run(15);
		Assert.Equal(5f, kc.kovoRush.bonusSpeed);
		Assert.Equal(kc.kovoRush.velocity + 5f, kc.kovoRush.actualSpeed, 3);
		Assert.Equal(4f, kovo.transform.position.y, 1);
		Touch(lift, "OnTriggerExit");
		Run(30);
		Assert.Equal(0f, kc.kovoRush.bonusSpeed);
		// The OnExit damage of 30 lands only on leaving: 100 − 30 = 70.
		Assert.Equal(70f, kc.kovoHealth.current);
		Assert.True(kovo.transform.position.y < 3f);

		float z0 = kovo.transform.position.z;
		ZoneHandler ramp = Zone(z0, 20f, z => Add<ZoneSpeedFalloff>(z, "amount", 10f));
		Touch(ramp);
		// The falloff bonus grows with distance into the zone: under 1 on entering, about 5
		// halfway (10 of 20), 0 on leaving.
		Assert.True(kc.kovoRush.bonusSpeed < 1f);
		RunUntil(() => kovo.transform.position.z > z0 + 10f, 100);
		Assert.Equal(5f, kc.kovoRush.bonusSpeed, 0);
		Touch(ramp, "OnTriggerExit");
		Assert.Equal(0f, kc.kovoRush.bonusSpeed, 3);
		Assert.DoesNotContain("Error:", Log);
	}
	#endregion

	#region music
	[Fact]
	public void StemsFollowTheScoreCuesAtTheMusicVolume()
	{
		Profile.globals.musicVolume = 0.5f;
		KovoCollision kc = Level();
		EndlessMusicManager music = Object.FindSceneObjectsOfType(typeof(EndlessMusicManager)).Cast<EndlessMusicManager>().Single();
		AudioSource master = music.masterStem.audio, drums = music.slaveStems[0].audio, bass = music.slaveStems[1].audio;
		Run(60);
		Assert.True(master.isPlaying && drums.isPlaying && !bass.isPlaying);
		Assert.Equal(0.5f, master.volume);
		Assert.InRange(drums.volume, 0.5f, 0.51f);

		System.Action bust = () => { Touch(Piece(8, 0f, 5f, p => Add<BountyScore>(p, "amount", 150f))); Run(60); };
		bust();
		Assert.True(drums.isPlaying && bass.isPlaying);
		bust();
		Run(40);
		Assert.True(!drums.isPlaying && bass.isPlaying);

		// Marks the bass stem to be dropped by the space drop below.
		music.slaveStems[1].bShouldDrop = true;
		Touch(Zone(kovo.transform.position.z, 10f, z => Add<ZoneMusicChange>(z, "musicChange", ZoneMusicChange.MUSICCHANGE.SPACEDROPSTEMS)));
		Run(80);
		Assert.False(bass.isPlaying);
		Touch(Zone(kovo.transform.position.z, 10f, z => Add<ZoneMusicChange>(z, "musicChange", ZoneMusicChange.MUSICCHANGE.SPACEUNDROPSTEMS)));
		Assert.True(bass.isPlaying);
		// A volume change reaches the playing stems at once.
		Profile.globals.musicVolume = 0.2f;
		Assert.Equal(0.2f, master.volume, 3);
		Assert.Equal(0.2f, bass.volume, 3);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void MenuRadioAddedAgainWhileFadingPlaysOnAndFadesWhenRemovedOnceMore()
	{
		Make("Credits Panel").AddComponent<AudioSource>();
		GameObject music = Make("Music");
		MenuMusicManager menu = Add<MenuMusicManager>(music, "masterStem", Stem<MasterStem>(music, "Radio", true),
			"slaveStems", Enumerable.Range(0, 5).Select(i => Stem<SlaveStem>(music, "Stem" + i, false)).ToArray());
		AudioSource radio = menu.masterStem.audio;
		menu.ChangeMusicStates(MenuMusicManager.MenuMusicState.FLAMINGOCRUSH);
		Frames(10);
		menu.ChangeMusicStates(MenuMusicManager.MenuMusicState.WUBOVERHEAD);
		Frames(60);
		Assert.Equal(menu.masterStem.maxVolume, radio.volume);
		menu.ChangeMusicStates(MenuMusicManager.MenuMusicState.FLAMINGOCRUSH);
		Frames(60);
		// Added again while still fading from the change above, then removed once more in the same
		// frame.
		menu.ChangeMusicStates(MenuMusicManager.MenuMusicState.WUBOVERHEAD);
		menu.ChangeMusicStates(MenuMusicManager.MenuMusicState.FLAMINGOCRUSH);
		Frames(60);
		Assert.True(radio.volume <= 0f);
	}
	#endregion
}
