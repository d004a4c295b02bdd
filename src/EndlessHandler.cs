/*
 * Feeds this object's forward movement into a TreeRoot that spawns pooled world pieces ahead of
 * it. Start creates the root, fills its pools from the scene, passes it to TreeBuilder.BuildTree
 * and prespawns. Each Update then ticks the root with the z distance moved since the previous
 * frame. The difficulty set picked in Awake shapes the multiplier that TreeContainer.Tick applies
 * to each piece's pad length.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("JALDANIX/Kovo/Endless Handler")]
[RequireComponent(typeof(QuestHandler))]
public class EndlessHandler : KovoBehaviour 
{
	/// <summary>
	/// Created in Awake; every TreePool constructor parents its container under it, so Awake must
	/// run before Start calls RebuildPools.
	/// </summary>
	public static Transform poolParent { get; protected set; }

	public TreeRoot agent { get; protected set; }
	public QuestHandler questHandler { get; protected set; }
	public TreePooledChunk firstChunk { get; protected set; }

	public bool isFirstRun { get; protected set; } 

	private float lastZ;
    private DifficultySet difficultySet;          

    private float paddingModifier = 0.02f;
    private enum DifficultySet
    {
        EASY,
        MEDIUM,
        HARD
    }

    public override void KovoDied()
    {
        base.KovoDied();

        isFirstRun = false;
    }

	public void Tick(float inDelta)
	{
		agent.Tick(inDelta);
	}
	
	public void Prespawn()
	{
		KovoFinder.Get<KovoDifficulty>().ResetDifficulty();

        lastZ = 0.0f;
 
 		// Returns every spawned piece to its pool and zeroes the root's depth, so the loop below
 		// rebuilds the world from depth zero.
 		agent.SetDeathUnits(transform.position.z);

		if (!agent.hasChildren)
		{
			Debug.LogError("FATAL ERROR: TreeRoot has no children! (this is bad)");
			return;
		}

		firstChunk = null;

		int count = 0;
		// Remembers the spawn from before the loop, so firstChunk becomes the first chunk that
		// differs from it, the first one spawned here.
		TreePooledChunk spawn = agent.lastChildSpawned as TreePooledChunk;

		while (!agent.isReady) 
		{
			Tick(0.0f);

			if (firstChunk == null)
			{
				TreePooledChunk lastSpawn = agent.lastChildSpawned as TreePooledChunk;

				if (lastSpawn != spawn)
					firstChunk = lastSpawn;
			}
		
			// At most 201 zero-distance ticks run before giving up.
			if (++count > 200) 
			{
				Debug.LogError("EndlessHandler.Prespawn() failed to build world!");
				break;
			}
		}
		
	}

	private void Awake()
	{
		poolParent = new GameObject("PoolContainer").transform;

		isFirstRun = true;

		questHandler = KovoFinder.instance.questHandler;

		// Hard maps to MEDIUM and Insane to HARD; any other profile difficulty gets EASY.
		if (Profile.current.difficulty == Difficulty.Hard) difficultySet = DifficultySet.MEDIUM;
		else if (Profile.current.difficulty == Difficulty.Insane) difficultySet = DifficultySet.HARD;
		else
		{
		    difficultySet = DifficultySet.EASY;
		}
		
	}

	private void Start()
	{
		agent = new TreeRoot(this);
		
		agent.RebuildPools();
		TreeBuilder.BuildTree(agent);
		agent.Activate(0.0f);
		
		Prespawn();
	}
	
	private void Update()
	{
		// lastZ ends equal to z, so each frame ticks only the distance moved since the previous
		// one; Prespawn zeroes lastZ, so the first frame after it ticks the full z.
		float delta = transform.position.z - lastZ;

		Tick(delta);
		
		lastZ += delta;
	}

	public void Dump()
	{
		List<string> lines = new List<string>(500);

 		lines.Add("TREE REPORT");

		agent.Dump(string.Empty, lines);

		UnityEngine.Debug.Log(string.Join("\n", lines.ToArray()));
	}
	
	public float GetPadLengthMultiplier()
	{
	    switch (difficultySet)
	    {
	        case DifficultySet.EASY:
				// At t=0 this is 1 and at t=20 about 0.54; negative cosines clamp to 0.
				return Mathf.Clamp01(Mathf.Cos(Time.time * 0.05f));
	        case DifficultySet.MEDIUM:
				// At t=10, cos(1.5)≈0.071 divided by 0.2 gives about 0.35; early on the small
				// divisor pushes the result up to the clamp at 1.
				return Mathf.Clamp01(Mathf.Cos(Time.time * 0.15f) / (Time.time * paddingModifier));
	        case DifficultySet.HARD:
				// At t=50, cos(50)≈0.965 divided by 1.0 gives about 0.965; whenever the cosine is
				// negative the result clamps to 0.
				return Mathf.Clamp01(Mathf.Cos(Time.time) / (Time.time * paddingModifier));
	        default:
	            UnityEngine.Debug.LogError("Not a proper difficulty set, see EndlessHandler.");
	            return 0;
	    }
	}

	public static TreeChunk CheckPeak()
	{
		if (KovoDifficulty.shouldPeak)
		{
			// The flag is consumed, so one request yields one peak; otherwise null is returned.
			KovoDifficulty.shouldPeak = false;
			return TreeBuilder.RandomPeak();
		}

		return null;
	}
}
