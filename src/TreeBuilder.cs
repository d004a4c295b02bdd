/*
 * Builds the spawn tree for an endless run. BuildTree picks a World from the loaded scene and
 * seeds the blackboard world flag. It then calls AddChunks for each chunk family, and BuildPeaks
 * fills the weighted peak set that RandomPeak draws from. Each node is looked up by pool ID World
 * + SubType + SubModifier + variant 0–9, and is created only if the root holds that pool. Gating
 * comes from distance windows, world-flag conditions, and Signal/TimeSinceSignal pairs that space
 * out nodes sharing a key. All state is static, so BuildTree must run first to set myRoot and
 * mySetWorld.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TreeBuilder
{
	// blackboard flags
	private const int modeSpace = 3000;
	private const float indexAsteroid = 40f;
	private const float indexShip = 50f;
	private const float indexGravity = 60f;
	private const float indexMine = 10f;
	private const float indexEngineering = 20f;

	// question flags
	private const int qOneLaneSet = -200;
	private const int qJumpPitsSet = -150;
	private const int qGravPitsSet = -100;

	// blackboard tutorial flags
	private const int modeTutorial = 999;
	private const float indexTutorialOver = 1f;

	// blackboard difficulty flags
	private const int modeDifficulty = 666;
	private const float indexEasy = 0f;
	private const float indexMedium = 1f;
	private const float indexHard = 2f;

	// blackboard delays
	private const float cutoffPitShort = 533f;
	private const float cutoffPitMedium = 2200f;
	private const float cutoffTwoLane = 820f;
	private const float cutoffBasic = 7000f;
	private const float cutoffFiller = 4096f;
	private const float cutoffTut = 80f;
	private const float startAllSubChunksQuest = 82f;
	private const float startAllSubChunksSurv = 41f;
	private const float startAllSubChunks = 20f;
	/// <summary>
	/// Start points for hard BASIC subchunks. Easy waits until 2760, Hard until 2000, and any other
	/// difficulty until 1640.
	/// </summary>
	private const float startHardSubChunksEasy = 2760f;
	private const float startHardSubChunksMed = 2000f;
	private const float startHardSubChunksHard = 1640f;
	private const float startQuestSubChunks = 41f;
	private const float startTutChunks = 20f;
	private const float startOneLaneEasy = 3500f;
	private const float startOneLane = 1228f;
	private const float startOneLaneSubs = 2048f;
	/// <summary>
	/// Start points chosen in SetupAssassinSubChunk: Hard 16000, Insane 11000, every other
	/// difficulty 20000.
	/// </summary>
	private const float startAssassinsEasy = 20000f;
	private const float startAssassinsMed = 16000f;
	private const float startAssassinsHard = 11000f;

	// blackboard spawn seperation
	private const float minDistanceWithTutorial = 300f;
	private const float minDistanceNonBasic = 200f;
	private const float minDistancePit = 82f;
	private const float minDistanceSpacePit = 123f;
	private const float minDistanceShip = 300f;
	private const float minDistanceAsteroid = 615f;
	private const float minDistanceForceDown = 60f; // currently tied to pit short (82)
	private const float minDistancePeak = 500f;
	private const float minDistScorbDip = 820f;
	private const float minDistanceAlphas = 800f;
	private const float minDistanceHardSubs = 15f;
	private const float minDistanceHardSubsEasy = 30f;
	private const float minDistanceAssassinSubs = 30f;
	private const float minDistanceOneLane = 41f;
	private const float minDistanceQuest = 200f;

	// blackboard weights
	private const float weightDynamite = 1.5f;

	// tree builder references
	public static float loadPercent = 0;
	/// <summary>
	/// Root the tree is built into. BuildTree sets it, and every pool lookup and node constructor
	/// here reads it, so the helpers must not run before BuildTree.
	/// </summary>
	private static TreeRoot myRoot;
	/// <summary>
	/// Peak chunks that passed validation in BuildPeaks, each linked with weight 1.
	/// </summary>
	public static TreeContainerSet myPeakSet;
	/// <summary>
	/// World detected by SetWorld during the last BuildTree. The overloads without a World argument
	/// fall back to it.
	/// </summary>
	private static World mySetWorld;

	// encapsulates call to build a specific map associated with this tree
	public static void BuildTree (TreeRoot inAgent)
	{
		// Stored before anything else because AddChunks, AddSubs and BuildPeaks read myRoot rather
		// than the root passed to them.
		myRoot = inAgent;

		// Only these scene names get chunks. Any other scene skips every AddChunks call and logs a
		// warning, but peaks are still built afterwards.
		string[] nameOfMine = {"SubChunks_Mine", "SubChunks_Mine_SA", "SubChunks_MineTEST", 
							   "SubChunks_Mine_PROMO_SA", "SubChunk_Space_Tests", "SubChunks_Space", 
							   "SubChunks_Space_SA", "SubChunks_Engineering", "SubChunks_Engineering_SA", 
							   "SubChunks_Transition", "SubChunks_Transition_SA"};

		bool inMine = false;
		// The loop stops at the first match; inMine stays false when no name equals the loaded
		// level.
		for(int i = 0; i < nameOfMine.Length && !inMine; i++){
			inMine = (Application.loadedLevelName == nameOfMine[i]);
		}

		// Seeds the world flag so world conditions have a starting value. Transition scenes
		// (World.ALL) start in the asteroid state, and NONE leaves the flag unset.
		mySetWorld = SetWorld();
		if(mySetWorld == World.MINE){
			inAgent.blackboard.SetFlag(modeSpace, indexMine);
		}
		else if(mySetWorld == World.ENGINEERING){
			inAgent.blackboard.SetFlag(modeSpace, indexEngineering);
		}
		else if(mySetWorld == World.SPACE_ASTEROID || mySetWorld == World.ALL){
			inAgent.blackboard.SetFlag(modeSpace, indexAsteroid);
		}

		loadPercent = 0;


		if(inMine){
			
			AddChunks(SubType.BASIC, myRoot);
			AddChunks(SubType.BASIC, SubModifier.LONG, myRoot);
			loadPercent += 0.1f;

			AddChunks(SubType.PIT, SubModifier.SHORT, myRoot);
			AddChunks(SubType.PIT, SubModifier.MEDIUM, myRoot);
			AddChunks(SubType.PIT, SubModifier.LONG, myRoot);
			loadPercent += 0.1f;

			// One-lane LEFT is skipped only for the mine world on Easy; every other world or
			// difficulty adds it.
			if(mySetWorld != World.MINE){
				AddChunks(SubType.ONELANE, SubModifier.LEFT, myRoot);
			}else if(Profile.current.difficulty != Difficulty.Easy){
				AddChunks(SubType.ONELANE, SubModifier.LEFT, myRoot);
			}
			AddChunks(SubType.ONELANE, SubModifier.CENTER, myRoot);
			AddChunks(SubType.ONELANE, SubModifier.RIGHT, myRoot);
			loadPercent += 0.1f;

			AddChunks(SubType.TWOLANE, SubModifier.LEFT, myRoot);
			AddChunks(SubType.TWOLANE, SubModifier.CENTER, myRoot);
			AddChunks(SubType.TWOLANE, SubModifier.RIGHT, myRoot);
			loadPercent += 0.1f;

			// Entrance and exit families carry the world-flag handoffs that AddChunks attaches.
			AddChunks(SubType.ENTRANCE, myRoot);
			AddChunks(SubType.EXIT, myRoot);
			AddChunks(SubType.EXIT, SubModifier.PEAK, myRoot);
			loadPercent += 0.1f;

			AddChunks(SubType.CUSTOM, myRoot);
			AddChunks(SubType.CUSTOM, SubModifier.SHORT, myRoot);
			AddChunks(SubType.CUSTOM, SubModifier.MEDIUM, myRoot);
			AddChunks(SubType.CUSTOM, SubModifier.LONG, myRoot);
			AddChunks(SubType.CUSTOM, SubModifier.PEAK, myRoot);
			loadPercent += 0.1f;

			AddChunks(SubType.SKY, myRoot);
			AddChunks(SubType.SKY, SubModifier.LONG, myRoot);
			loadPercent += 0.1f;

			AddChunks(SubType.ARM, myRoot);
			AddChunks(SubType.ARM, SubModifier.LEFT, myRoot);
			AddChunks(SubType.ARM, SubModifier.CENTER, myRoot);
			AddChunks(SubType.ARM, SubModifier.RIGHT, myRoot);
			AddChunks(SubType.ARM, SubModifier.LONG, myRoot);
			AddChunks(SubType.ARM, SubModifier.HARD, myRoot);
			AddChunks(SubType.ARM, SubModifier.PEAK, myRoot);
			loadPercent += 0.1f;

			AddChunks(SubType.JUMP, myRoot);
			AddChunks(SubType.JUMP, SubModifier.SHORT, myRoot);
			AddChunks(SubType.JUMP, SubModifier.MEDIUM, myRoot);
			AddChunks(SubType.JUMP, SubModifier.LONG, myRoot);
			AddChunks(SubType.JUMP, SubModifier.PEAK, myRoot);
			AddChunks(SubType.JUMP, SubModifier.HARD, myRoot);
			loadPercent += 0.1f;
		}
		else{
			Debug.LogWarning("Your Current Map is NOT compatible with the TreeBuilder. Bug Sam");
		}

		// Runs for every scene, including unsupported ones, and uses the myRoot stored above.
		BuildPeaks();
	}

	// add all subchunks of a specific SubType
	public static void AddAllSubs(TreeChunk inChunk, SubType inType){
		// Adds a type's subchunks under mySetWorld. Each AddSubs call still runs its own follow-on
		// recursion, so PIT MEDIUM and LONG each pull in PIT NONE and HARD again.
		switch(inType)
		{
			case SubType.BASIC:
				AddSubs(inChunk, SubType.BASIC);
				break;

			case SubType.PIT:
				AddSubs(inChunk, SubType.PIT, SubModifier.LONG);
				AddSubs(inChunk, SubType.PIT, SubModifier.SHORT);
				AddSubs(inChunk, SubType.PIT, SubModifier.MEDIUM);
				AddSubs(inChunk, SubType.PIT, SubModifier.NONE);
				break;

			case SubType.ONELANE:
				AddSubs(inChunk, SubType.ONELANE, SubModifier.LEFT);
				AddSubs(inChunk, SubType.ONELANE, SubModifier.CENTER);
				AddSubs(inChunk, SubType.ONELANE, SubModifier.RIGHT);
				AddSubs(inChunk, SubType.ONELANE, SubModifier.NONE);
				break;

			case SubType.TWOLANE:
				AddSubs(inChunk, SubType.TWOLANE, SubModifier.LEFT);
				AddSubs(inChunk, SubType.TWOLANE, SubModifier.CENTER);
				AddSubs(inChunk, SubType.TWOLANE, SubModifier.RIGHT);
				AddSubs(inChunk, SubType.TWOLANE, SubModifier.NONE);
				break;

			case SubType.ENTRANCE:
				AddSubs(inChunk, SubType.ENTRANCE);
				break;

			case SubType.EXIT:
				AddSubs(inChunk, SubType.EXIT);
				break;

			case SubType.CUSTOM:
				AddSubs(inChunk, SubType.CUSTOM);
				break;

			case SubType.SKY:
				AddSubs(inChunk, SubType.SKY);
				break;

			case SubType.ARM:
				AddSubs(inChunk, SubType.ARM);
				AddSubs(inChunk, SubType.ARM, SubModifier.PEAK);
				break;

			case SubType.JUMP:
				AddSubs(inChunk, SubType.JUMP);
				AddSubs(inChunk, SubType.JUMP, SubModifier.HARD);
				break;

			// Every SubType member has a case above, so only a value cast from an int outside the
			// enum lands here.
			default:
				Debug.LogWarning("Please Specify A Valid SubChunk Type. " + inType.ToString() + " is not a valid SubChunk Type");
				break;
		}
	}

	// add a specific subchunk
	public static void AddSubs(TreeChunk inChunk, SubType inType, SubModifier inMod, World inWorld, int inSet = TreeRoot.GENERAL_SET)
	{

		// Scans variant slots 0–9. A missing pool just leaves a gap, so variants need not be
		// contiguous.
		for(int j = 0; j < 10; j++)
		{
			// Example: World.MINE 1000 + SubType.PIT 100 + SubModifier.SHORT 40 + j 2 gives pool
			// 1142.
			int subPoolID = (int)inWorld + (int)inType + (int)inMod + j;

			if(myRoot.subchunkPools.ContainsKey(subPoolID))
			{
				// Weight rises with the variant slot: j 0 gives 0.1 and j 9 gives 1.0.
				TreeSubchunk tSub = new TreeSubchunk(myRoot, subPoolID, (j + 1) / 10f);

				switch(inType)
				{
					case SubType.BASIC:
						// Quest BASIC subs are held back only to 41 here. Their other conditions
						// come from the modifier switch below.
						if(inMod == SubModifier.QUEST) {
							tSub.DisabledBefore(startQuestSubChunks);
						}
						else if(inMod == SubModifier.CENTER && inWorld == World.MINE) {
							tSub.Condition(delegate(TreeSubchunk c) {
								return c.agent.blackboard.GetFlag(modeTutorial) == indexTutorialOver ? false : true;
							});
							tSub.DisabledBefore(startTutChunks);
							tSub.DisabledAfter(cutoffTut); // 80f
							tSub.Action(delegate(TreeSubchunk c) {c.agent.blackboard.SetFlag(modeTutorial, indexTutorialOver);});
						}
						else if(inMod == SubModifier.HARD) {
							if(Profile.current.difficulty == Difficulty.Easy){ // easy
								// Easy uses the wider gap of 30 and the latest start.
								tSub.Condition(delegate(TreeSubchunk c){ 
									return c.agent.blackboard.TimeSinceSignal(-80, c.pendingActivationUnits) > minDistanceHardSubsEasy;
								});
								tSub.DisabledBefore(startHardSubChunksEasy);
							} 
							else if(Profile.current.difficulty == Difficulty.Hard){ // medium
								tSub.Condition(delegate(TreeSubchunk c){ 
									return c.agent.blackboard.TimeSinceSignal(-80, c.pendingActivationUnits) > minDistanceHardSubs;
								});
								tSub.DisabledBefore(startHardSubChunksMed);
							}
							else{ // hard
								tSub.Condition(delegate(TreeSubchunk c){ 
									return c.agent.blackboard.TimeSinceSignal(-80, c.pendingActivationUnits) > minDistanceHardSubs;
								});
								tSub.DisabledBefore(startHardSubChunksHard);
							}
							tSub.Action(delegate(TreeSubchunk c) {c.agent.blackboard.Signal(-80, c.lastActivationUnits);});
						}
						else{ 
							DelaySubChunk(tSub);
						}
						break;

					case SubType.PIT:
						// PIT HARD pools get assassin gating; other pit subs get only the opening
						// delay.
						if(inMod == SubModifier.HARD){
							SetupAssassinSubChunk(tSub);
						}
						else{
							DelaySubChunk(tSub);
						}
						break;

					case SubType.ONELANE:
						// Inside the one-lane question set none of these delays apply. Otherwise,
						// non-filler one-lane subs also wait until 2048, while filler subs keep
						// only the opening delay.
						if(inSet != qOneLaneSet){
							DelaySubChunk(tSub);

							if(inMod != SubModifier.FILLER){
								tSub.DisabledBefore(startOneLaneSubs);
							}
						}
						break;

					case SubType.TWOLANE:
						DelaySubChunk(tSub);
						break;

					case SubType.ENTRANCE:
						DelaySubChunk(tSub);
						break;

					case SubType.EXIT:
						if(inSet != qGravPitsSet){
							DelaySubChunk(tSub);
						}
						break;

					case SubType.CUSTOM:
						DelaySubChunk(tSub);

						// Lane-specific custom subs share the dip key -600, so any two of them
						// spawn more than 820 apart.
						if(inMod == SubModifier.LEFT || inMod == SubModifier.CENTER || inMod == SubModifier.RIGHT){
							SignalDipSubChunks(tSub);
						}

						// Both HARD and SHORT custom subs get assassin gating and therefore share
						// key -80.
						if(inMod == SubModifier.HARD){
							SetupAssassinSubChunk(tSub);
						}
						if(inMod == SubModifier.SHORT){
							SetupAssassinSubChunk(tSub);
						}
						break;

					case SubType.SKY:
						if(inSet != qGravPitsSet){
							DelaySubChunk(tSub);
						}
						break;

					case SubType.ARM:
						DelaySubChunk(tSub);
						// Hard arm subs use the -880 key, which the alpha entries of peak chunks
						// also use.
						if(inMod == SubModifier.HARD){
							SetupAlphaSpeedSubChunk(tSub);
						}
						break;

					case SubType.JUMP:
						// Jump subs skip the opening delay in either the jump-pit or the
						// gravity-pit question set.
						if(inSet != qJumpPitsSet && inSet != qGravPitsSet){
							DelaySubChunk(tSub);
						}
						// Engineering center jump subs keep more than 60 between one another
						// through key -920.
						if(inWorld == World.ENGINEERING && inMod == SubModifier.CENTER){
							tSub.Condition(delegate(TreeSubchunk c){ 
								return c.agent.blackboard.TimeSinceSignal(-920, c.pendingActivationUnits) > 60f;
							});
							tSub.Action(delegate(TreeSubchunk c) {c.agent.blackboard.Signal(-920, c.lastActivationUnits);});
						}
						if(inWorld == World.ENGINEERING && inMod == SubModifier.HARD){
							SetupAssassinSubChunk(tSub);
						}
						break;

					default:
						Debug.Log("RANDOM ASS SUBCHUNK NOT RECOGNIZED");
						break;
				}
			

				// Only FILLER and QUEST add anything here; the other cases leave the node as
				// configured above.
				switch(inMod)
				{
					case SubModifier.NONE:
					break;

					case SubModifier.LEFT:
					break;

					case SubModifier.CENTER:
					break;

					case SubModifier.RIGHT:
					break;

					case SubModifier.SHORT:
					break;

					case SubModifier.MEDIUM:
					break;

					case SubModifier.LONG:
					break;

					case SubModifier.PEAK:
					break;

					case SubModifier.HARD:
					break;

					case SubModifier.FILLER:
						// Filler subs stop being eligible after 4096.
						tSub.DisabledAfter(cutoffFiller);
					break;

					case SubModifier.QUEST:
						// The weight value used is minDistancePeak, which is 500.
						tSub.AddWeight(minDistancePeak); // n times more likely to be picked next
						
						// Both conditions must hold: the quest handler agrees, and more than 80
						// has passed on this pool's own key.
						tSub.Condition(delegate(TreeSubchunk c) {
							return KovoFinder.instance.questHandler.ShouldSpawnQuest();
						});

						tSub.Condition(delegate(TreeSubchunk c){ 
							// The key is the pool ID divided by ten with integer division, so
							// 11003 gives 1100 and all ten variants of one world share that key.
							// subPoolID is declared inside the loop, so each closure keeps its own
							// value.
							return c.agent.blackboard.TimeSinceSignal(subPoolID / 10, c.pendingActivationUnits) > cutoffTut;
						});
					break;

					default:
					Debug.Log("RANDOM ASS SUBCHUNK NOT RECOGNIZED");
					break;
				} 

				// Attached under the chunk passed in, after all of its gating is set.
				inChunk.AddChild(tSub);

			} // poolid check
		}// for

		// Follow-on families are attached to the same chunk through recursive AddSubs calls. The
		// recursion ends because each chain reaches modifiers whose branches add nothing further.
		// A new rule that leads back to its own type and modifier would recurse without end. One
		// pool can also be reached by several paths and attached more than once.
		switch(inType)
		{
		    case SubType.BASIC:
		    	// Every BASIC call, whatever its modifier, also attaches hard arm subs. In Quest
		    	// mode the NONE call also adds the BASIC QUEST pools.
		    	AddSubs(inChunk, SubType.ARM, SubModifier.HARD, inWorld);
		    	if(LevelManager.mode == GameMode.Quest && inMod == SubModifier.NONE){
		    		AddSubs(inChunk, inType, SubModifier.QUEST, inWorld);
		    	}
		        break;

		    case SubType.PIT:
		    	if(inMod == SubModifier.MEDIUM || inMod == SubModifier.LONG){
		    		AddSubs(inChunk, SubType.PIT, SubModifier.NONE, inWorld);
		    		AddSubs(inChunk, SubType.PIT, SubModifier.HARD, inWorld);
		    	}
		    	break;

		    case SubType.ONELANE:
		    	if(inMod == SubModifier.CENTER){
		    		AddSubs(inChunk, SubType.CUSTOM, SubModifier.RIGHT, inWorld);
		    		AddSubs(inChunk, SubType.CUSTOM, SubModifier.LEFT, inWorld);

		    		if(inSet == qOneLaneSet){
		    			AddSubs(inChunk, SubType.ONELANE, SubModifier.HARD, inWorld);
		    		}
		    	}

		    	if(inMod == SubModifier.LEFT){
		    		AddSubs(inChunk, SubType.CUSTOM, SubModifier.CENTER, inWorld);
		    	}

		    	if(inMod == SubModifier.RIGHT){
		    		AddSubs(inChunk, SubType.CUSTOM, SubModifier.CENTER, inWorld);
		    	}

		        if(inMod == SubModifier.NONE){
		        	// Uses the three-argument overload, so filler one-lane subs come from
		        	// mySetWorld rather than inWorld.
		        	AddSubs(inChunk, inType, SubModifier.FILLER);
		        }
		        break;    

		    case SubType.TWOLANE:
		        if(inMod == SubModifier.CENTER){
		    		AddSubs(inChunk, SubType.CUSTOM, SubModifier.CENTER, inWorld);
		    	}

		    	if(inMod == SubModifier.LEFT){
		    		AddSubs(inChunk, SubType.CUSTOM, SubModifier.LEFT, inWorld);
		    	}

		    	if(inMod == SubModifier.RIGHT){
		    		AddSubs(inChunk, SubType.CUSTOM, SubModifier.RIGHT, inWorld);
		    	}
		        break;

		    case SubType.ENTRANCE:
		        // nothing here
		        break;

		    case SubType.EXIT:
		        // nothing here
		        break;

		    case SubType.CUSTOM:
		        // nothing here
		        break;

		    case SubType.SKY:
		        // nothing here
		        break;

		    case SubType.ARM:
		        // Plain arm chunks pull in hard arm subs and, in Quest mode, the BASIC QUEST
		        // pools.
		        if(inMod == SubModifier.NONE){
					AddSubs(inChunk, SubType.ARM, SubModifier.HARD, inWorld);
					if(LevelManager.mode == GameMode.Quest){
						AddSubs(inChunk, SubType.BASIC, SubModifier.QUEST, inWorld);
					}
		        }
		        break;

		    case SubType.JUMP:
		        // nothing here
		        break;

		    default:
		        Debug.Log("RANDOM ASS CHUNK NOT RECOGNIZED");
		        break;
		}

		// Per-world follow-ons with an explicit World. Most stay in their own world; asteroid
		// exits reach into ship and gravity pools.
		switch(inWorld)
		{
			case World.MINE:
				if(inType == SubType.BASIC){
					AddSubs(inChunk, SubType.CUSTOM, SubModifier.PEAK, World.MINE);
					AddSubs(inChunk, SubType.CUSTOM, SubModifier.HARD, World.MINE);
				}
				// Mine BASIC NONE adds the tutorial CENTER and hard subs. Each of those BASIC
				// calls then adds CUSTOM PEAK and HARD again through the check above.
				if(inType == SubType.BASIC && inMod == SubModifier.NONE){
					AddSubs(inChunk, SubType.BASIC, SubModifier.CENTER, World.MINE);
					AddSubs(inChunk, SubType.BASIC, SubModifier.HARD, World.MINE);
				}
		    	if(inType == SubType.ARM && inMod == SubModifier.NONE){
		    		AddSubs(inChunk, SubType.CUSTOM, SubModifier.PEAK, World.MINE);
		    		AddSubs(inChunk, SubType.ARM, SubModifier.PEAK, World.MINE);
		    	}
		    	// Mine jump chunks reuse arm subs with the same modifier.
		    	if(inType == SubType.JUMP){
		    		AddSubs(inChunk, SubType.ARM, inMod, World.MINE);
		    	}
		    	// Mine sky chunks take the whole plain BASIC cascade.
		    	if(inType == SubType.SKY){
		    		AddSubs(inChunk, SubType.BASIC, SubModifier.NONE, World.MINE);
		    	}
		    	if(inType == SubType.ONELANE){
		    		AddSubs(inChunk, SubType.CUSTOM, SubModifier.HARD, World.MINE);
		    	}
		        break;

		    case World.ENGINEERING:
				if(inType == SubType.BASIC && inMod == SubModifier.NONE){
					AddSubs(inChunk, SubType.BASIC, SubModifier.HARD, World.ENGINEERING);
					AddSubs(inChunk, SubType.BASIC, SubModifier.PEAK, World.ENGINEERING);
				}
		    	if(inType == SubType.JUMP && inMod == SubModifier.NONE){
		    		AddSubs(inChunk, SubType.JUMP, SubModifier.CENTER, World.ENGINEERING);
		    	}
		    	if(inType == SubType.JUMP && inMod == SubModifier.PEAK){
		    		AddSubs(inChunk, SubType.JUMP, SubModifier.NONE, World.ENGINEERING);
		    	}
		    	if(inType == SubType.CUSTOM && inMod == SubModifier.NONE){
		    		AddSubs(inChunk, SubType.CUSTOM, SubModifier.SHORT, World.ENGINEERING);
		    	}
		    	if(inType == SubType.BASIC){
		    		AddSubs(inChunk, SubType.CUSTOM, SubModifier.HARD, World.ENGINEERING);
		    	}
		    	if(inType == SubType.JUMP && inMod == SubModifier.NONE){
		    		AddSubs(inChunk, SubType.JUMP, SubModifier.HARD, World.ENGINEERING);
		    	}
		        break;

		    case World.SPACE_ASTEROID:
		    	if(inType == SubType.CUSTOM && inMod == SubModifier.PEAK){
		    		AddSubs(inChunk, SubType.ARM, SubModifier.PEAK, World.SPACE_ASTEROID);
		    	}
		    	// A plain asteroid exit gets ship sky subs, and an exit peak gets gravity exit
		    	// subs.
		    	if(inType == SubType.EXIT && inMod == SubModifier.NONE){
		    		AddSubs(inChunk, SubType.SKY, SubModifier.NONE, World.SPACE_SHIP);
		    	}
		    	if(inType == SubType.EXIT && inMod == SubModifier.PEAK){
		        	AddSubs(inChunk, SubType.EXIT, SubModifier.NONE, World.SPACE_GRAVITY);
		        }
		    	if(inType == SubType.BASIC){
		        	AddSubs(inChunk, SubType.CUSTOM, SubModifier.HARD, World.SPACE_ASTEROID);
		        }
		        break;

		   case World.SPACE_SHIP:
				if(inType == SubType.BASIC && inMod == SubModifier.NONE){
					AddSubs(inChunk, SubType.BASIC, SubModifier.HARD, World.SPACE_SHIP);
				}
		    	if(inType == SubType.CUSTOM && inMod == SubModifier.LONG){
		    		AddSubs(inChunk, SubType.ARM, SubModifier.LONG, World.SPACE_SHIP);
		    	}
		    	if(inType == SubType.CUSTOM && inMod == SubModifier.NONE){
		    		AddSubs(inChunk, SubType.CUSTOM, SubModifier.SHORT, World.SPACE_SHIP);
		    	}
		        if(inType == SubType.BASIC){
		        	AddSubs(inChunk, SubType.CUSTOM, SubModifier.HARD, World.SPACE_SHIP);
		        }
		        break; 

		    case World.SPACE_GRAVITY:
				if(inType == SubType.BASIC && inMod == SubModifier.NONE){
					AddSubs(inChunk, SubType.BASIC, SubModifier.HARD, World.SPACE_GRAVITY);
				}
		    	if(inType == SubType.BASIC){
		    		AddSubs(inChunk, SubType.CUSTOM, SubModifier.HARD, World.SPACE_GRAVITY);
		    	}
		        break;

		    case World.ALL:
		        // nothing here
		        break;

		   default:
		        Debug.Log("RANDOM ASS CHUNK NOT RECOGNIZED");
		        break;
		}
	}

	// add all subchunks of any type for a specific world
	public static void AddSubs(TreeChunk inChunk, SubType inType, World inWorld){
		// Uses the plain modifier, NONE.
		AddSubs(inChunk, inType, SubModifier.NONE, inWorld);
	}

	// add all subchunks of any type for any world
	public static void AddSubs(TreeChunk inChunk, SubType inType){
		// Uses mySetWorld, so it must run after BuildTree has set it.
		AddSubs(inChunk, inType, SubModifier.NONE, mySetWorld);
	}

	// add all subchunks of general modification
	public static void AddSubs(TreeChunk inChunk, SubType inType, SubModifier inModifier){
		AddSubs(inChunk, inType, inModifier, mySetWorld);
	}


	// add a specific chunk
	public static void AddChunks(SubType inType, SubModifier inMod, World inWorld, TreeRoot inRoot)
	{

		// CONVENIENCE
		if(inWorld == World.SPACE_ASTEROID){
			// An asteroid request first builds the ship and gravity versions of the same type and
			// modifier, then continues with the asteroid pools below.
			AddChunks(inType, inMod, World.SPACE_GRAVITY, inRoot);
			AddChunks(inType, inMod, World.SPACE_SHIP, inRoot);
		}
		// ALL fans out to every concrete world. The loop below then still looks up pools in the
		// 6000 range under World.ALL itself.
		if(inWorld == World.ALL){
			AddChunks(inType, inMod, World.MINE, inRoot);
			AddChunks(inType, inMod, World.ENGINEERING, inRoot);
			// The asteroid call also adds the ship and gravity chunks.
			AddChunks(inType, inMod, World.SPACE_ASTEROID, inRoot);
		}

		for(int j = 0; j < 10; j++)
		{
			// Same ID scheme as subchunks; for example, World.ENGINEERING 2000 + SubType.TWOLANE
			// 300 + LEFT 10 + j 0 gives 2310.
			int chunkPoolID = (int)inWorld + (int)inType + (int)inMod + j;

			if(myRoot.chunkPools.ContainsKey(chunkPoolID))
			{
				// Built against myRoot but attached to inRoot at the end. BuildTree passes the
				// same root for both.
				TreeChunk newChunk = new TreeChunk(myRoot, chunkPoolID, (j + 1) / 10f);

				switch(inType)
				{
				    case SubType.BASIC:
				        break;

				    case SubType.PIT:

						// Asteroid pits use their own key, 3100, and a wider gap of 123. Every
						// other world uses key 100 with a gap of 82, which mine jump chunks and
						// dynamite peaks also read.
						if(inWorld == World.SPACE_ASTEROID){
							newChunk.Condition(delegate(TreeChunk c){
								return c.agent.blackboard.TimeSinceSignal(3100, c.pendingActivationUnits) > minDistanceSpacePit;
							});
							newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(3100, c.lastActivationUnits);});

						}
						else{
							newChunk.Condition(delegate(TreeChunk c){
								return c.agent.blackboard.TimeSinceSignal(100, c.pendingActivationUnits) > minDistancePit;
							});
							newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(100, c.lastActivationUnits);});
						}

				        // The three length modifiers have back-to-back windows, so at 1000 only
				        // MEDIUM pits are eligible and at 2500 only LONG. NONE has no window.
				        if(inMod == SubModifier.SHORT){
				            newChunk.DisabledAfter(cutoffPitShort);
				        }
				        if(inMod == SubModifier.MEDIUM){
				            newChunk.DisabledBefore(cutoffPitShort);
				            newChunk.DisabledAfter(cutoffPitMedium);
				        }
				        if(inMod == SubModifier.LONG){
				            newChunk.DisabledBefore(cutoffPitMedium);
				        }
				        // All pit chunks get the same 0.4 weight adjustment, whatever their
				        // modifier.
				        newChunk.AddWeight(0.4f);
				        break;

				    case SubType.ONELANE:
				        // Mine one-lane chunks get the same start and key-1200 spacing in the
				        // world switch below, so every world ends up with identical one-lane
				        // gating.
				        if(inWorld != World.MINE){
				            if(Profile.current.difficulty == Difficulty.Easy){ // easy
				            	newChunk.DisabledBefore(startOneLaneEasy);
				            }
				            else{ // med+
				            	newChunk.DisabledBefore(startOneLane);
				            }
			            	newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(1200, c.lastActivationUnits);});
				            newChunk.Condition(delegate(TreeChunk c){ 
				                return c.agent.blackboard.TimeSinceSignal(1200, c.pendingActivationUnits) > minDistanceOneLane;
				            });
				        }
				        break;

				    case SubType.TWOLANE:
				        // Two-lane chunks stop being eligible after 820.
				        newChunk.DisabledAfter(cutoffTwoLane);
				        break;

				    case SubType.ENTRANCE:
				        // Only mine and engineering entrances get weight 5.
				        if(inWorld == World.MINE || inWorld == World.ENGINEERING){
				            newChunk.AddWeight(5f);
				        }
				        break;

				    case SubType.EXIT:
				        // nothing here
				        break;

				    case SubType.CUSTOM:
				        // nothing here
				        break;

				    case SubType.SKY:
				        // nothing here
				        break;

				    case SubType.ARM:
				        // nothing here
				        break;

				    case SubType.JUMP:
				        // nothing here
				        break;

				    default:
				        Debug.Log("RANDOM ASS CHUNK NOT RECOGNIZED");
				        break;
				}

				// World-specific rules. In the Transition scene these add the flag handoff that
				// keeps each world's chunks inside its own segment.
				switch(inWorld)
				{
					case World.MINE:
						// Mine arm chunks share peak key 670 with other worlds' peaks, so they
						// need more than 500 since any of them. Each also gets a sibling from pool
						// 1200 filled with one-lane filler subs.
						if(inType == SubType.ARM){
							newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(670, c.lastActivationUnits);});
							newChunk.Condition(delegate(TreeChunk c) {
								return c.agent.blackboard.TimeSinceSignal(670, c.pendingActivationUnits) > minDistancePeak;
							});
							SetupSiblingChunk(1200, SubType.ONELANE, SubModifier.FILLER, World.MINE, newChunk);
						}
						if(inType == SubType.JUMP){
							if(inMod == SubModifier.PEAK){
								newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(670, c.lastActivationUnits);});
								newChunk.Condition(delegate(TreeChunk c) {
									return c.agent.blackboard.TimeSinceSignal(670, c.pendingActivationUnits) > minDistancePeak;
								});
								SetupSiblingChunk(1800, SubType.ONELANE, SubModifier.FILLER, World.MINE, newChunk);
							}
							else{
								// Non-peak mine jumps read pit key 100 without signalling it. They
								// stay clear of a recent pit but do not push the next pit back.
								newChunk.Condition(delegate(TreeChunk c) {
									return c.agent.blackboard.TimeSinceSignal(100, c.pendingActivationUnits) > minDistancePit;
								});
								newChunk.AddWeight(weightDynamite);
								SetupSiblingChunk(1009, SubType.ONELANE, SubModifier.FILLER, World.MINE, newChunk);

								if(inMod == SubModifier.SHORT){
						            newChunk.DisabledAfter(cutoffPitShort);
						        }
						        if(inMod == SubModifier.MEDIUM){
						            newChunk.DisabledBefore(cutoffPitShort);
						            newChunk.DisabledAfter(cutoffPitMedium);
						        }
						        if(inMod == SubModifier.LONG){
						            newChunk.DisabledBefore(cutoffPitMedium);
						        }
							}
						}
						// Transition-scene handoff. The entrance needs the asteroid flag and more
						// than 615 since any exit (key 500); it then sets the mine flag and
						// signals 403. The exit needs the mine flag and more than 300 since that
						// entrance, then restores the asteroid flag and signals 500. Every other
						// mine chunk requires the mine flag.
						if(Application.loadedLevelName == "SubChunks_Transition_SA"){
							if(inType == SubType.ENTRANCE){
								newChunk.Condition(delegate(TreeChunk c) {
									return c.agent.blackboard.TimeSinceSignal(500, c.pendingActivationUnits) > minDistanceAsteroid;
								});
								newChunk.Condition(delegate(TreeChunk c) {
									return c.agent.blackboard.GetFlag(modeSpace) == indexAsteroid;
								});
								newChunk.Action(delegate(TreeChunk c){c.agent.blackboard.SetFlag(modeSpace, indexMine);});
								newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(403, c.lastActivationUnits);});
							}
							if(inType == SubType.EXIT){
								newChunk.Condition(delegate(TreeChunk c) {
									return c.agent.blackboard.TimeSinceSignal(403, c.pendingActivationUnits) > minDistanceWithTutorial;
								});
								newChunk.Condition(delegate(TreeChunk c) {
									return c.agent.blackboard.GetFlag(modeSpace) == indexMine;
								});
								newChunk.Action(delegate(TreeChunk c){c.agent.blackboard.SetFlag(modeSpace, indexAsteroid);});
								newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(500, c.lastActivationUnits);});
							}
							if(inType != SubType.ENTRANCE){
								newChunk.Condition(delegate(TreeChunk c){
	        						return c.agent.blackboard.GetFlag(modeSpace) == indexMine;
	        					});
							}
						}
						// BASIC chunks skip both the tutorial gate and the opening delays.
						if(inType != SubType.BASIC){
							DelayNonTutorialChunks(newChunk);
						}
				        if(inType == SubType.ONELANE){
				            if(Profile.current.difficulty == Difficulty.Easy){ // easy
				            	newChunk.DisabledBefore(startOneLaneEasy);
				            }
				            else{ // med+
				            	newChunk.DisabledBefore(startOneLane);
				            }
			            	newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(1200, c.lastActivationUnits);});
				            newChunk.Condition(delegate(TreeChunk c){ 
				                return c.agent.blackboard.TimeSinceSignal(1200, c.pendingActivationUnits) > minDistanceOneLane;
				            });
				        }
						// Mine chunks also take the World.ALL subchunk pools (6000 range), in
						// addition to their own world's pools added at the end of the loop.
						AddSubs(newChunk, inType, inMod, World.ALL);
						break;

					case World.ENGINEERING:
		        		// && binds tighter than ||, so this matches ARM PEAK, BASIC LONG or ARM
		        		// LONG.
		        		if(inType == SubType.ARM && inMod == SubModifier.PEAK
		        			|| inType == SubType.BASIC && inMod == SubModifier.LONG
		        			|| inType == SubType.ARM && inMod == SubModifier.LONG)
		        		{
							newChunk.Condition(delegate(TreeChunk c) {
								return c.agent.blackboard.TimeSinceSignal(670, c.pendingActivationUnits) > minDistancePeak;
							});
		        			newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(670, c.lastActivationUnits);});
		        			SetupSiblingChunk(2200, SubType.ONELANE, SubModifier.FILLER, World.ENGINEERING, newChunk);
		        		}
		        		// Plain engineering jumps both read and signal key 100, using the wider
		        		// gap of 123.
		        		if(inType == SubType.JUMP && inMod == SubModifier.NONE){
		        			newChunk.Condition(delegate(TreeChunk c) {
		        				return c.agent.blackboard.TimeSinceSignal(100, c.pendingActivationUnits) > minDistanceSpacePit;
		        			});
		        			newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(100, c.lastActivationUnits);});
		        		}
						// Same handoff as the mine case, using key 402 and the engineering flag.
						if(Application.loadedLevelName == "SubChunks_Transition_SA"){
							if(inType == SubType.ENTRANCE){
								newChunk.Condition(delegate(TreeChunk c) {
									return c.agent.blackboard.TimeSinceSignal(500, c.pendingActivationUnits) > minDistanceAsteroid;
								});
								newChunk.Condition(delegate(TreeChunk c) {
									return c.agent.blackboard.GetFlag(modeSpace) == indexAsteroid;
								});
								newChunk.Action(delegate(TreeChunk c){c.agent.blackboard.SetFlag(modeSpace, indexEngineering);});
								newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(402, c.lastActivationUnits);});
							}
							if(inType == SubType.EXIT){
								newChunk.Condition(delegate(TreeChunk c) {
									return c.agent.blackboard.TimeSinceSignal(402, c.pendingActivationUnits) > minDistanceWithTutorial;
								});
								newChunk.Condition(delegate(TreeChunk c) {
									return c.agent.blackboard.GetFlag(modeSpace) == indexEngineering;
								});
								newChunk.Action(delegate(TreeChunk c){c.agent.blackboard.SetFlag(modeSpace, indexAsteroid);});
								newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(500, c.lastActivationUnits);});
							}
							if(inType != SubType.ENTRANCE){
								newChunk.Condition(delegate(TreeChunk c){
	        						return c.agent.blackboard.GetFlag(modeSpace) == indexEngineering;
	        					});
							}
						}
						if(inType != SubType.BASIC){
							DelayNonTutorialChunks(newChunk);
						}
						AddSubs(newChunk, inType, inMod, World.ALL);
						break;

					case World.SPACE_ASTEROID:

						if(inType == SubType.CUSTOM && inMod == SubModifier.PEAK){
							newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(670, c.lastActivationUnits);});
							newChunk.Condition(delegate(TreeChunk c) {
								return c.agent.blackboard.TimeSinceSignal(670, c.pendingActivationUnits) > minDistancePeak;
							});
							SetupSiblingChunk(3007, SubType.BASIC, SubModifier.NONE, World.SPACE_ASTEROID, newChunk);
						}
						if(inType == SubType.ARM){
							newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(670, c.lastActivationUnits);});
							newChunk.Condition(delegate(TreeChunk c) {
								return c.agent.blackboard.TimeSinceSignal(670, c.pendingActivationUnits) > minDistancePeak;
							});
		        		}
		        		// Every asteroid chunk requires the asteroid flag, which the ship, gravity
		        		// and Transition-scene exits restore.
		        		newChunk.Condition(delegate(TreeChunk c){ 
            				return c.agent.blackboard.GetFlag(modeSpace) == indexAsteroid;
						});
		        		 if(inType != SubType.BASIC){
							DelayNonTutorialChunks(newChunk);
						}
						AddSubs(newChunk, inType, inMod, World.ALL);
						break;

					case World.SPACE_SHIP:
		        		// Ship handoff. The entrance needs the asteroid flag and more than 615
		        		// since any exit, sets the ship flag and signals 401; the exit waits more
		        		// than 300 after it. Unlike the mine and engineering handoffs, this one
		        		// does not depend on the scene name.
		        		if(inType == SubType.ENTRANCE){
		        			newChunk.Condition(delegate(TreeChunk c) {
								return c.agent.blackboard.TimeSinceSignal(500, c.pendingActivationUnits) > minDistanceAsteroid;
							});
							newChunk.Condition(delegate(TreeChunk c) {
								return c.agent.blackboard.GetFlag(modeSpace) == indexAsteroid;
							});
		        			newChunk.Action(delegate(TreeChunk c){c.agent.blackboard.SetFlag(modeSpace, indexShip);});
		        			newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(401, c.lastActivationUnits);});
		        		}
		        		if(inType == SubType.EXIT){
		        			newChunk.Condition(delegate(TreeChunk c) {
		        				return c.agent.blackboard.TimeSinceSignal(401, c.pendingActivationUnits) > minDistanceWithTutorial;
		        			});
		        			newChunk.Condition(delegate(TreeChunk c) {
		        				return c.agent.blackboard.GetFlag(modeSpace) == indexShip;
		        			});
		        			newChunk.Action(delegate(TreeChunk c){c.agent.blackboard.SetFlag(modeSpace, indexAsteroid);});
		        			newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(500, c.lastActivationUnits);});
		        		}
		        		// Only BASIC ship chunks take the World.ALL pools.
		        		if(inType == SubType.BASIC){
		        			AddSubs(newChunk, inType, inMod, World.ALL);
		        		}
		        		if(inType != SubType.ENTRANCE){
		        			newChunk.Condition(delegate(TreeChunk c){ 
		        				return c.agent.blackboard.GetFlag(modeSpace) == indexShip;
		        			});
		        		}
		        		// && binds tighter than ||, so this covers every ARM chunk plus CUSTOM
		        		// LONG. All of them use key 675 rather than 670.
		        		if(inType == SubType.ARM || inType == SubType.CUSTOM && inMod == SubModifier.LONG){
		        			newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(675, c.lastActivationUnits);});
		        			newChunk.Condition(delegate(TreeChunk c) {
		        				return c.agent.blackboard.TimeSinceSignal(675, c.pendingActivationUnits) > minDistancePeak;
		        			});
		        		}
		        		// These custom ship chunks check both pit keys, 100 and 3100, without
		        		// signalling either.
		        		if(inType == SubType.CUSTOM){
		        			if(inMod == SubModifier.NONE || inMod == SubModifier.PEAK || inMod == SubModifier.LONG){
			        			newChunk.Condition(delegate(TreeChunk c) {
									return c.agent.blackboard.TimeSinceSignal(100, c.pendingActivationUnits) > minDistancePit;
								});
								newChunk.Condition(delegate(TreeChunk c) {
									return c.agent.blackboard.TimeSinceSignal(3100, c.pendingActivationUnits) > minDistancePit;
								});
			        		}
		        		}
		        		if(inType != SubType.BASIC){
							DelayNonTutorialChunks(newChunk);
						}
						break;

					case World.SPACE_GRAVITY:
						// Gravity handoff with key 400. The entrance gets a sibling from pool 5000
						// with gravity BASIC subs, and the exit gets one from pool 3007 with
						// asteroid BASIC subs.
						if(inType == SubType.ENTRANCE){
							newChunk.Condition(delegate(TreeChunk c) {
								return c.agent.blackboard.TimeSinceSignal(500, c.pendingActivationUnits) > minDistanceAsteroid;
							});
							newChunk.Condition(delegate(TreeChunk c) {
								return c.agent.blackboard.GetFlag(modeSpace) == indexAsteroid;
							});
							newChunk.Action(delegate(TreeChunk c){c.agent.blackboard.SetFlag(modeSpace, indexGravity);});
							newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(400, c.lastActivationUnits);});
							SetupSiblingChunk(5000, SubType.BASIC, SubModifier.NONE, World.SPACE_GRAVITY, newChunk);
						}
						if(inType == SubType.EXIT){
							newChunk.Condition(delegate(TreeChunk c) {
								return c.agent.blackboard.TimeSinceSignal(400, c.pendingActivationUnits) > minDistanceWithTutorial;
							});
							newChunk.Condition(delegate(TreeChunk c) {
								return c.agent.blackboard.GetFlag(modeSpace) == indexGravity;
							});
							newChunk.Action(delegate(TreeChunk c){c.agent.blackboard.SetFlag(modeSpace, indexAsteroid);});
							newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(500, c.lastActivationUnits);});
							SetupSiblingChunk(3007, SubType.BASIC, SubModifier.NONE, World.SPACE_ASTEROID, newChunk);
						}
						if(inType != SubType.ENTRANCE){
							newChunk.Condition(delegate(TreeChunk c){ 
		        				return c.agent.blackboard.GetFlag(modeSpace) == indexGravity;
		        			});
						}
						// Gravity arms use key 675 and gravity custom peaks use key 670, so the
						// two kinds do not space each other.
						if(inType == SubType.ARM){
		        			newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(675, c.lastActivationUnits);});
		        			newChunk.Condition(delegate(TreeChunk c) {
		        				return c.agent.blackboard.TimeSinceSignal(675, c.pendingActivationUnits) > minDistancePeak;
		        			});
		        		}
		        		if(inType == SubType.CUSTOM && inMod == SubModifier.PEAK){
		        			newChunk.Action(delegate(TreeChunk c) {c.agent.blackboard.Signal(670, c.lastActivationUnits);});
		        			newChunk.Condition(delegate(TreeChunk c) {
		        				return c.agent.blackboard.TimeSinceSignal(670, c.pendingActivationUnits) > minDistancePeak;
		        			});
		        		}
		        		if(inType != SubType.BASIC){
							DelayNonTutorialChunks(newChunk);
						}
						break;

					default:
		        		Debug.Log("RANDOM ASS CHUNK NOT RECOGNIZED");
		        		break;
				}

				// Every chunk ends by taking its own world's pools for its type and modifier, plus
				// that type's FILLER pools.
				AddSubs(newChunk, inType, inMod, inWorld);
				AddSubs(newChunk, inType, SubModifier.FILLER, inWorld);

				inRoot.AddChild(newChunk);
			}// POOLID CHECK
		}// FOR
	}// ADDCHUNKS

	// add chunks for the specific world
	public static void AddChunks(SubType inType, TreeRoot inRoot){
		// Uses mySetWorld and the NONE modifier, so BuildTree must have run first.
		AddChunks(inType, SubModifier.NONE, mySetWorld, inRoot);
	}

	// add chunks for any world specifying any modification
	public static void AddChunks(SubType inType, SubModifier inMod, TreeRoot inRoot){
		AddChunks(inType, inMod, mySetWorld, inRoot);
	}

	// sets all available data structures to the specific world
	public static World SetWorld(){

		// Transition maps to ALL, so every world's chunks get built; an unknown type gives NONE.
		LevelType thisWorld = LevelManager.NameToType(Application.loadedLevelName);

		switch(thisWorld){
			case LevelType.Mine:
				return World.MINE;

			case LevelType.Engineering:
				return World.ENGINEERING;

			case LevelType.Orbit:
				return World.SPACE_ASTEROID;

			case LevelType.Transition:
				return World.ALL;

			default:
				return World.NONE;

		}
	}


	// encapsulates the condition that delays a subchunk from spawning at the start of the run
	// is conditional on game mode.
	public static void DelaySubChunk(TreeSubchunk tSub){
		// Quest runs hold subchunks back to 82; other modes hold them back to 41.
		if(LevelManager.mode == GameMode.Quest){
			tSub.DisabledBefore(startAllSubChunksQuest);
		}
		else{
			tSub.DisabledBefore(startAllSubChunksSurv);
		}
	}


	// encapsulates the condition that Signals the dip feature once a subchunk is played
	public static void SignalDipSubChunks(TreeSubchunk tSub){

		tSub.Condition(delegate(TreeSubchunk c) {
			return c.agent.blackboard.TimeSinceSignal(-600, c.pendingActivationUnits) > minDistScorbDip;
		});
		tSub.Action(delegate(TreeSubchunk c) {c.agent.blackboard.Signal(-600, c.lastActivationUnits);});
	}


	// Encapsulates conditions that delay chunks
	public static void DelayNonTutorialChunks(TreeChunk tChunk){
		// Three gates: no quest tutorial active, the 300 threshold from DisabledBeforeOnFirstRun,
		// and the 200 threshold from DisabledBefore.
		tChunk.Condition(delegate (TreeChunk c) {
			return !QuestTutorial.TutorialActive;
		});
		tChunk.DisabledBeforeOnFirstRun(minDistanceWithTutorial);
		tChunk.DisabledBefore(minDistanceNonBasic);
	}


	// randomly grab a peak from the container
	public static TreeChunk RandomPeak()
	{
		// Requires BuildPeaks to have run first, because myPeakSet is null until then. The as-cast
		// yields null if the picked child is not a TreeChunk.
		return myPeakSet.PickNextChild() as TreeChunk;
	} 

	/// <summary>
	/// Builds one chunk per peak ID listed on the endless handler's agent, with chunk weight 9 and
	/// the non-tutorial delays. It attaches a hand-picked list of subchunk pools per ID, then links
	/// the chunk into a fresh container created with 20, but only if every listed pool exists and
	/// yields a TreePooledSubchunk.
	/// </summary>
	public static void BuildPeaks()
	{
		myPeakSet = new TreeContainerSet(20);
		// Reused and cleared for each ID. Capacity 3 fits the longest list: two entries plus the
		// quest entry.
		List<TreeSubchunk> peakSubSet = new List<TreeSubchunk>(3);


		foreach(int peakID in KovoFinder.instance.endlessHandler.agent.peakChunkIDs)
		{
			// A missing chunk pool skips only this peak, with a warning.
			if(!myRoot.chunkPools.ContainsKey(peakID)){
				Debug.LogWarning("BuildPeaks() can't find chunk pool: " + peakID);
				continue;
			}

			TreeChunk peakChunk = new TreeChunk(myRoot, peakID, 9);
			DelayNonTutorialChunks(peakChunk);
			peakSubSet.Clear();

			switch(peakID)
			{
				// granite(1), nothing(0), jump(1)
				case 1800:
					peakSubSet.Add(new TreeSubchunk(myRoot, 1800, 1));
					peakSubSet.Add(new TreeSubchunk(myRoot, 1880, 1));

					if(LevelManager.mode == GameMode.Quest)
					peakSubSet.Add(new TreeSubchunk(myRoot, 11008, 1));

					// peakSubSet[1] is the second entry added above, and it gets the -880 alpha
					// spacing.
					SetupAlphaSpeedSubChunk(peakSubSet[1]); 
					// The sibling chunk's pools and subs come from the AddSubs cascade for
					// one-lane filler in the mine world.
					SetupSiblingChunk(1200, SubType.ONELANE, SubModifier.FILLER, World.MINE, peakChunk);
					SetupWorldCondition(peakChunk, indexMine);
					break;

				// jump(1)
				case 1810:
					peakSubSet.Add(new TreeSubchunk(myRoot, 1810, 1));
					SetupSiblingChunk(1200, SubType.ONELANE, SubModifier.FILLER, World.MINE, peakChunk);
					SetupWorldCondition(peakChunk, indexMine);
					break;

				// adamantium(1), nothing(0)
				case 1820:
					peakSubSet.Add(new TreeSubchunk(myRoot, 1820, 1));
					SetupSiblingChunk(1200, SubType.ONELANE, SubModifier.FILLER, World.MINE, peakChunk);
					SetupWorldCondition(peakChunk, indexMine);
					break;

				// mejorium(1), nothing(0)
				case 1830:
					peakSubSet.Add(new TreeSubchunk(myRoot, 1830, 1));
					SetupSiblingChunk(1200, SubType.ONELANE, SubModifier.FILLER, World.MINE, peakChunk);
					SetupWorldCondition(peakChunk, indexMine);
					break;

				// dyna(1.5), mid pit(1)
				case 1940:
					peakSubSet.Add(new TreeSubchunk(myRoot, 1840, 1.5f)); 
					SetupSiblingChunk(1009, SubType.ONELANE, SubModifier.FILLER, World.MINE, peakChunk);
					// Dynamite peaks follow pit rules: a gap of more than 82 on key 100, plus a
					// pit-length window.
					peakChunk.Condition(delegate(TreeChunk c){
						return c.agent.blackboard.TimeSinceSignal(100, c.pendingActivationUnits) > minDistancePit;
					});
					SetupWorldCondition(peakChunk, indexMine);
					peakChunk.DisabledAfter(cutoffPitShort);
					break;

				// dyna(1.5), short pit(1)
				case 1950:
					peakSubSet.Add(new TreeSubchunk(myRoot, 1850, 1.5f)); 
					SetupSiblingChunk(1009, SubType.ONELANE, SubModifier.FILLER, World.MINE, peakChunk);
					peakChunk.Condition(delegate(TreeChunk c){
						return c.agent.blackboard.TimeSinceSignal(100, c.pendingActivationUnits) > minDistancePit;
					});
					SetupWorldCondition(peakChunk, indexMine);
					peakChunk.DisabledBefore(cutoffPitShort);
					peakChunk.DisabledAfter(cutoffPitMedium);
					break;

				// dyna(1.5), long pit(1)
				case 1960:
					peakSubSet.Add(new TreeSubchunk(myRoot, 1860, 1.5f)); 
					SetupSiblingChunk(1009, SubType.ONELANE, SubModifier.FILLER, World.MINE, peakChunk);
					peakChunk.Condition(delegate(TreeChunk c){
						return c.agent.blackboard.TimeSinceSignal(100, c.pendingActivationUnits) > minDistancePit;
					});
					SetupWorldCondition(peakChunk, indexMine);
					peakChunk.DisabledBefore(cutoffPitMedium);
					break;

				case 1970:
					// dyna(1.5), jump(1)
					peakSubSet.Add(new TreeSubchunk(myRoot, 1970, 1.5f)); 
					SetupSiblingChunk(1800, SubType.ONELANE, SubModifier.FILLER, World.MINE, peakChunk);
					peakChunk.Condition(delegate(TreeChunk c){
						return c.agent.blackboard.TimeSinceSignal(100, c.pendingActivationUnits) > minDistancePit;
					});
					SetupWorldCondition(peakChunk, indexMine);
					break;

				// titanium(1), nothing(0)
				case 2800:
					peakSubSet.Add(new TreeSubchunk(myRoot, 2800, 1)); 
					peakSubSet.Add(new TreeSubchunk(myRoot, 2880, 1)); 

					if(LevelManager.mode == GameMode.Quest)
					peakSubSet.Add(new TreeSubchunk(myRoot, 12008, 1));

					SetupAlphaSpeedSubChunk(peakSubSet[1]); 
					SetupSiblingChunk(2200, SubType.ONELANE, SubModifier.FILLER, World.ENGINEERING, peakChunk);
					SetupWorldCondition(peakChunk, indexEngineering);
					break;

				// hover jump(0.35)
				case 2860:
					// Hover peaks use a subchunk weight of 0.35; the single-entry asteroid peaks
					// below use 0.2.
					peakSubSet.Add(new TreeSubchunk(myRoot, 2860, 0.35f)); 
					SetupSiblingChunk(2200, SubType.ONELANE, SubModifier.FILLER, World.ENGINEERING, peakChunk);
					SetupWorldCondition(peakChunk, indexEngineering);
					break;

				// hover snake(0.35)
				case 2870:
					peakSubSet.Add(new TreeSubchunk(myRoot, 2870, 0.35f)); 
					SetupSiblingChunk(2200, SubType.ONELANE, SubModifier.FILLER, World.ENGINEERING, peakChunk);
					SetupWorldCondition(peakChunk, indexEngineering);
					break;

				// winsil(2), nothing(0)
				case 3800:
					peakSubSet.Add(new TreeSubchunk(myRoot, 3800, 2)); 
					peakSubSet.Add(new TreeSubchunk(myRoot, 1880, 1));

					if(LevelManager.mode == GameMode.Quest)
					peakSubSet.Add(new TreeSubchunk(myRoot, 13008, 1));

					SetupAlphaSpeedSubChunk(peakSubSet[1]); 
					SetupWorldCondition(peakChunk, indexAsteroid);
					break;

				// kovo paths 1(0.2)
				case 3810:
					peakSubSet.Add(new TreeSubchunk(myRoot, 3810, 0.2f)); 
					SetupWorldCondition(peakChunk, indexAsteroid);
					break;

				// worst thing ever fixer(0.2)
				case 3830:
					peakSubSet.Add(new TreeSubchunk(myRoot, 3830, 0.2f)); 
					SetupWorldCondition(peakChunk, indexAsteroid);
					break;

				// ship(1) with nothing(1)
				case 4800:
					peakSubSet.Add(new TreeSubchunk(myRoot, 4800, 1));
					peakSubSet.Add(new TreeSubchunk(myRoot, 1880, 1));

					if(LevelManager.mode == GameMode.Quest)
					peakSubSet.Add(new TreeSubchunk(myRoot, 13008, 1));

					SetupAlphaSpeedSubChunk(peakSubSet[1]); 
					SetupWorldCondition(peakChunk, indexShip);
					break;

				// scorb(1)
				case 4660:
					peakSubSet.Add(new TreeSubchunk(myRoot, 4860, 1));
					SetupWorldCondition(peakChunk, indexShip);
					break;

				// gravity(1) with nothing(1)
				case 5800:
					peakSubSet.Add(new TreeSubchunk(myRoot, 5800, 1));
					peakSubSet.Add(new TreeSubchunk(myRoot, 1880, 1));
					// Unlike the other two-entry peaks, this one gets no quest entry in Quest
					// mode.
					SetupAlphaSpeedSubChunk(peakSubSet[1]); 
					SetupSiblingChunk(5000, SubType.BASIC, SubModifier.NONE, World.SPACE_GRAVITY, peakChunk);
					SetupWorldCondition(peakChunk, indexGravity);
					break;

				// An unlisted ID leaves the list empty, so it still passes the check below and is
				// linked with no subchunks.
				default:
					Debug.LogError("A Chunk is in the Peak Chunks list that does not include subchunks. The ID of the chunk in question is " + peakID + ". Please fix the error in TreeBuilder");
					break;
			}

			// Validation stops at the first bad pool and drops the whole peak. Subs already
			// attached to that chunk are discarded with it.
			bool success = true;
			foreach(TreeSubchunk sub in peakSubSet){
				if(myRoot.subchunkPools.ContainsKey(sub.poolID) == false ||
                    myRoot.subchunkPools[sub.poolID].next as TreePooledSubchunk == null){
					Debug.LogWarning("BuildPeaks() can't find subchunk pool: " + sub.poolID);
					success = false;
					break;
				}
				peakChunk.AddChild(sub);
			}

			// Every peak that passes gets equal weight 1.
			if(success) myPeakSet.AddLink(peakChunk, 1f);
		}
	} // BuildPeaks()

	// sets up a sibling callback for chunks (purely to add chunks that are parented to the end of a specific chunk in a randomized fashion)
	public static void SetupSiblingChunk(int inSibling, SubType inType, SubModifier inMod, World inWorld, TreeChunk tChunk)
	{
		// Without the sibling pool, the chunk simply gets no sibling.
		if(!myRoot.chunkPools.ContainsKey(inSibling)){
			Debug.LogWarning("SetupSiblingChunk can't find chunk pool: " + inSibling);
			return;
		}
		// The sibling is built once, with weight 10 (the indexMine value), and filled through the
		// full AddSubs cascade. The delegate returns this same instance every time.
		TreeChunk sibValley = new TreeChunk(myRoot, inSibling, indexMine);
		AddSubs(sibValley, inType, inMod, inWorld);
		
		tChunk.Sibling(delegate(TreeChunk c) {return sibValley;});
	}

	// encapsulates signal to spawn quest flag chunks
	public static void CheckSpecialQuestFlag(TreeChunk tChunk, int inQuestMode, float inQuestFlag, bool inTrue)
	{
		// When inTrue is set, the flag must equal inQuestFlag; otherwise the two must differ.
		if(inTrue){
			tChunk.Condition(delegate(TreeChunk c){
				return c.agent.blackboard.GetFlag(inQuestMode) == inQuestFlag;
			});
		}
		else{
			tChunk.Condition(delegate(TreeChunk c){
				return c.agent.blackboard.GetFlag(inQuestMode) == inQuestFlag ? false : true;
			});
		}
	}


	public static void SetupWorldCondition(TreeChunk tChunk, float wType)
	{
		// Exact float comparison, so wType must be one of the index constants that the handoff
		// actions store.
		tChunk.Condition(delegate(TreeChunk c){ 
			return c.agent.blackboard.GetFlag(modeSpace) == wType;
		});
	}

	// set up spawn conditions for alpha speed
	public static void SetupAlphaSpeedSubChunk(TreeSubchunk inSub){
		// Action and condition share key -880, so alpha entries stay more than 800 apart wherever
		// they are used.
		inSub.Action(delegate(TreeSubchunk c) {c.agent.blackboard.Signal(-880, c.lastActivationUnits);});
		inSub.Condition(delegate(TreeSubchunk c) {
			return c.agent.blackboard.TimeSinceSignal(-880, c.pendingActivationUnits) > minDistanceAlphas;
		});
	}

	// set up spawn conditions for assasins
	public static void SetupAssassinSubChunk(TreeSubchunk inSub){
		// Easy, and any difficulty other than Hard and Insane, falls through to the latest start,
		// 20000.
		if(Profile.current.difficulty == Difficulty.Hard){
			inSub.DisabledBefore(startAssassinsMed);
		}else if(Profile.current.difficulty == Difficulty.Insane){
			inSub.DisabledBefore(startAssassinsHard);
		}else{
			inSub.DisabledBefore(startAssassinsEasy);
		}

		// Key -80 is shared with hard BASIC subs, so the gap of 30 applies across both kinds.
		inSub.Condition(delegate(TreeSubchunk c) {
			return c.agent.blackboard.TimeSinceSignal(-80, c.pendingActivationUnits) > minDistanceAssassinSubs;
		});
		inSub.Action(delegate(TreeSubchunk c) {c.agent.blackboard.Signal(-80, c.lastActivationUnits);});
	}


	// weighting variables
	public enum SubModifier
	{
		/// <summary>
		/// Offsets step by 10 so a variant slot 0–9 fits beneath each. QUEST at 10000 lifts quest
		/// pools above the highest non-quest ID, 6000 + 900 + 90 + 9 = 6999.
		/// </summary>
		NONE = 0,
		LEFT = 10,
		CENTER = 20,
		RIGHT = 30,
		SHORT = 40,
		MEDIUM = 50,
		LONG = 60,
		PEAK = 70,
		HARD = 80,
		FILLER = 90,
		QUEST = 10000,
	}

	// subchunk types
	public enum SubType
	{
		/// <summary>
		/// Steps of 100 leave room for every modifier offset up to 90 plus a variant digit.
		/// </summary>
		BASIC = 0,
		PIT = 100,
		ONELANE = 200,
		TWOLANE = 300,
		ENTRANCE = 400,
		EXIT = 500,
		CUSTOM = 600,
		SKY = 700,
		ARM = 800,
		JUMP = 900
	}

	// enumeration of all possible worlds
	public enum World
	{
		/// <summary>
		/// Steps of 1000 keep each world's pools in their own range. ALL at 6000 is the extra range
		/// that AddChunks searches for mine, engineering and asteroid chunks, and for ship BASIC
		/// chunks.
		/// </summary>
		MINE = 1000,
		ENGINEERING = 2000,
		SPACE_ASTEROID = 3000,
		SPACE_SHIP = 4000,
		SPACE_GRAVITY = 5000,
		ALL = 6000,
		NONE = -9999 // check if we are in a level that will use the tree builder
	}

}
