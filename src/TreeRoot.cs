/*
 * Top of the tree, owning the pools of chunk and subchunk pieces, the distance counter and the
 * blackboard. Each Tick(float) adds the distance moved, returns at most one expired piece per
 * pool, then spawns chunks ahead until the next one would start at panicDepth. SetDeathUnits pulls
 * every piece back and zeroes depth and distance. RebuildPools must run before ticking, since the
 * tick loops over the pool id lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


#region TreeRoot
public class TreeRoot : TreeContainer<TreeRoot, TreeChunk>
{
	public Dictionary<int, TreePool> chunkPools { get; protected set; }
	public Dictionary<int, TreePool> subchunkPools { get; protected set; }
	public List<int> peakChunkIDs = new List<int>();

	public EndlessHandler handler { get; protected set; }
	public Blackboard blackboard { get; protected set; }

	private const float PANIC_DISTANCE = 204.8f;
	
	private float totalUnits;
	private List<int> chunkPoolIDs;
	private List<int> subchunkPoolIDs;

	public float lastChunkDepth 	{ get { return lastChildDepth; } }
	public float lastChunkLength 	{ get { return lastChildLength; } }
	public int lastChunkPoolID { get { return lastChildPoolID; } }
	public float lastDeathUnits { get; protected set; }

	public override float pendingActivationUnits { get { return nextChunkDepth; } }

	/// <summary>
	/// Spawning stops this far ahead. Example: at 100 units a chunk starting at 290 is fired, while
	/// one starting at 310 waits.
	/// </summary>
	public float panicDepth { get { return totalUnits + PANIC_DISTANCE; } }
	public float nextChunkDepth 	{ get { return lastChunkDepth + lastChunkLength; } }

	public int currentNodeSet { get; protected set; }

	/// <summary>
	/// True once the current chunk is still running or the next one would start at or past
	/// panicDepth; Prespawn loops until then.
	/// </summary>
	public bool isReady { get { return !bShouldFireNextChild; } }
	protected override bool bWantsToFireNextChild { get { return base.bWantsToFireNextChild && nextChildDepth < panicDepth; } }
	

	public TreeRoot(EndlessHandler inHandler) : base(null)
	{ 
		// base(null) leaves no agent, so the root becomes its own; length is float.MaxValue so the
		// container's end test never trips.
		agent = this;
		Init();
		length = float.MaxValue;
		handler = inHandler;
		blackboard = new Blackboard();
	}

	public override void Tick()
	{
		for (int i = 0; i < chunkPoolIDs.Count; i++)
			chunkPools[chunkPoolIDs[i]].CheckRecovery(totalUnits);

		for (int i = 0; i < subchunkPoolIDs.Count; i++)
			subchunkPools[subchunkPoolIDs[i]].CheckRecovery(totalUnits);

		base.Tick();

		// we're never really finished. We just need to move around a bit.
		isFinished = false;
	}

	public override bool AddChild(TreeChunk inChild, int inSet, float inWeight)
	{
		// A chunk is added only if it accepts this root in AttachTo.
		if (inChild.AttachTo(this))
			return base.AddChild(inChild, inSet, inWeight);
		else
			return false;
	}

	public override bool CheckEnabled()
	{
		return true;
	}

	public bool HasChunkPool(int ID)
	{
		return chunkPools.ContainsKey(ID); 
	}

	public bool HasSubchunkPool(int ID)
	{
		return subchunkPools.ContainsKey(ID); 
	}

	public void RebuildPools()
	{
		chunkPools = new Dictionary<int, TreePool>(100);
		subchunkPools = new Dictionary<int, TreePool>(200);

		chunkPoolIDs = new List<int>(100);
		subchunkPoolIDs = new List<int>(200);

		UnityEngine.Object[] scenePooledPieces = GameObject.FindSceneObjectsOfType(typeof(TreePooledAbstract));

		IEnumerable<TreePooledChunk>	sceneChunks = scenePooledPieces.OfType<TreePooledChunk>();
		IEnumerable<TreePooledSubchunk> sceneSubchunks = scenePooledPieces.OfType<TreePooledSubchunk>();

		foreach (TreePooledChunk chunk in sceneChunks)
		{
			TreePool pool;

			// Pieces are grouped by their ID field; an id counts as a peak when the first chunk
			// seen with it has isPeak set.
			if (!chunkPools.TryGetValue(chunk.ID, out pool))
			{
				pool = new TreePool("chunk", chunk.ID);

				chunkPools.Add(chunk.ID, pool);
				chunkPoolIDs.Add(chunk.ID);

				if (chunk.isPeak)
					peakChunkIDs.Add(chunk.ID);
			}

			pool.Add(chunk);
		}

		foreach (TreePooledSubchunk subchunk in sceneSubchunks)
		{
			TreePool pool;

			if (!subchunkPools.TryGetValue(subchunk.ID, out pool))
			{
				pool = new TreePool("subchunk", subchunk.ID);

				subchunkPools.Add(subchunk.ID, pool);
				subchunkPoolIDs.Add(subchunk.ID);
			}

			pool.Add(subchunk);
		}
	}

	public void Tick(float inDeltaUnits)
	{
		totalUnits += inDeltaUnits;

		blackboard.Tick(inDeltaUnits);
		Tick();
	}

	public void SetDeathUnits(float inUnits) 
	{
		// death causes full recovery of all pools

		for (int i = 0; i < chunkPoolIDs.Count; i++)
			chunkPools[chunkPoolIDs[i]].TotalRecovery();

		for (int i = 0; i < subchunkPoolIDs.Count; i++)
			subchunkPools[subchunkPoolIDs[i]].TotalRecovery();
		

		// Runs before totalUnits is zeroed, so the blackboard sees the distance reached.
		blackboard.BackTick(totalUnits);

		// reset agent
		ClearPendingChildren();

		lastDeathUnits = inUnits;
		lastChildDepth = 0.0f;
		lastChildLength = 0.0f;
		totalUnits = 0.0f;
	}

	protected override TreeChunk PickNextChild()
	{
		// Asks the quest handler for the set to pick from before each weighted choice.
		currentNodeSet = handler.questHandler.PickNextSpawnSet();

		return base.PickNextChild();
	}

	public override bool PoolExists()
	{
		return true;
	}
}
#endregion
