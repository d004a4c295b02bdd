/*
 * Pooled chunk piece that records the next chunk in the chain and the subchunks spawned into it,
 * so Clear busts the chunk and all of them together.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("JALDANIX/Pools/Chunk")]
public class TreePooledChunk : TreePooledAbstract
{
	public TreePooledChunk next	{ get; protected set; }
	public Vector3 lightspaceOffset { get; protected set; }
	
	public override float length { get { return chunkLength; } }

	[SerializeField] private float chunkLength = 40.96f;
	[SerializeField]public bool isPeak;

	private List<TreePooledAbstract> currentSubchunks = new List<TreePooledAbstract>(15);

	private const float CHUNK_RECOVERY_DELAY = 122.88f; 

	public override void PostRemovedFromPool(float inTotalUnits)
	{	
		base.PostRemovedFromPool(inTotalUnits);
		// Example: spawned at 100 units, it becomes recoverable once total units pass 222.88.
		recoveryTime = inTotalUnits + CHUNK_RECOVERY_DELAY;

		currentSubchunks.Clear();
	}

	public override void SetNext(TreePooledAbstract inNext)
	{
		// The cast needs a TreePooledChunk or null.
		next = (TreePooledChunk) inNext;
	}

	public override void ApplyOffsets(Vector3 inOffset)
	{
		base.ApplyOffsets(inOffset);

		lightspaceOffset = inOffset;
	}

	public override void Clear()
	{
		base.Clear();

		for (int i = 0; i < currentSubchunks.Count; i++)
			currentSubchunks[i].Clear();

		// Subchunks are forgotten after busting; PostRemovedFromPool also empties the list on each
		// spawn.
		currentSubchunks.Clear();
	}

	public override void AddChild(TreePooledAbstract inSubchunk)
	{
		currentSubchunks.Add(inSubchunk);
	}
}
