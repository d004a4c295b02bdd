/*
 * A tree node that, on activation, pulls the next piece from its chunk pool in the agent and
 * places it along the forward axis at the current depth. It also records the piece's length and
 * light-space offset. The constructor wires its rules: the node is enabled only while it has
 * children, and its sibling comes from EndlessHandler.CheckPeak. An action stamps a blackboard
 * signal with the activation depth. A missing or invalid pool disables the node permanently by
 * adding a condition that is always false.
 */
using System;
using UnityEngine;

public class TreeChunk : TreeContainer<TreeChunk, TreeSubchunk>
{
	public TreeChunk(TreeRoot inAgent, int inID, float inWeight)
	: base(inAgent)
	{
		poolID = inID;
		weight = inWeight;
		
		Init();
		
		Condition((c) => c.hasChildren);
		Sibling((s) => EndlessHandler.CheckPeak());
		// Integer division groups pools, so pool IDs 40 through 49 all stamp signal 4.
		Action((c) => c.agent.blackboard.Signal(c.poolID/10, c.lastActivationUnits));
		
		PoolExists();
	}
	
	public override float pendingActivationUnits { get { return agent.nextChildDepth; } }
	public float lastPieceDepth { get { return lastChildDepth; } }
	public float lastPieceLength { get { return lastChildLength; } }
	public float nextPieceDepth { get { return nextChildDepth; } }
	public float chunkLength { get { return length; } }
	public int chunkPoolID { get { return poolID; } }
	public Vector3 lightspaceOffset { get; protected set; }
	
	public override void Activate(float inTotalUnits)
	{
		base.Activate(inTotalUnits);
		
		lastChildLength = 0;

		TreePool pool;
		if(agent.chunkPools.TryGetValue(chunkPoolID, out pool))
		{
			TreePooledAbstract child = pool.next;
			if(child == null)
			{
				Debug.LogWarning(String.Format("Chunk pool {0} is empty!", poolID));
				Condition((c) => false);
				isFinished = true;
				
				pool.LogEmpty();
				return;
			}
			
			// The piece is centered ahead of the current depth: depth 100 and length 20 place it
			// at z 110, spanning 100 to 120.
			child.transform.position = Vector3.forward * (inTotalUnits + child.length/2);
			lightspaceOffset = child.origin - child.transform.position;
			length = child.length;

			poolID = child.ID;

			child.PostRemovedFromPool(inTotalUnits);
			child.ApplyOffsets(lightspaceOffset);

			lastSpawned = child;
		}
		else if(poolID != 0)
		{
			Debug.LogWarning(String.Format("Couldn't find chunk pool {0}! (Trying 0 as a fallback.)", poolID));
			poolID = 0; // zero is the default fallback chunk
			// The recursion ends because poolID is now 0, so a second miss lands in the final
			// else.
			Activate(inTotalUnits);
		}
		else
		{
			Debug.LogWarning(String.Format("Couldn't find chunk pool {0}!", poolID));
			isFinished = true;
			Condition((c) => false);
		}
	}
	
	public override bool AddChild(TreeSubchunk inChild, int inSet, float inWeight)
	{
		// The child is attached first and is added only when attaching succeeds.
		return inChild.AttachTo(this) && base.AddChild(inChild, inSet, inWeight);
	}
	
	public bool AttachTo(TreeRoot inAgent)
	{
		agent = inAgent;
		if(!agent.chunkPools.ContainsKey(poolID))
			return false;
		
		return true;
	}
	
	public override bool PoolExists()
	{
		bool c = agent.chunkPools.ContainsKey(poolID) && agent.chunkPools[poolID].IsValid();
		if(!c)
		{
			Debug.LogWarning("Failed chunk pool lookup: "+poolID);
			Condition((ch) => false);
		}
		return c;
	}
}
