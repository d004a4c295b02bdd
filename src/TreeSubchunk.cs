/*
 * Leaf node that spawns one pooled subchunk per activation. The piece is placed at its start
 * depth, given the parent chunk's light offset and exposed as lastSpawned for the container to
 * link. A node whose pool is missing or empty gets an always-false condition and finishes at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region TreeSubchunk
public class TreeSubchunk : TreeCommon<TreeSubchunk>
{
	public TreeChunk parent { get; protected set; }
	public override float pendingActivationUnits { get { return parent.nextPieceDepth; } }

	// "Constructor"
	public TreeSubchunk(TreeRoot inAgent, int inID, float inWeight) : base(inAgent)
	{
		poolID = inID;
		weight = inWeight;
		Init();

		this.Action((c) => { 
			// Integer division groups ids by tens: pool 37 signals 3, along with the activation
			// depth.
			c.agent.blackboard.Signal(poolID / 10, c.lastActivationUnits); 
		});

		// A missing pool, or one without a template, disables the node from the start.
		PoolExists();
	}

	public override void Init()
	{
		base.Init();

		bAutoFinish = true;
	}

	public override void Activate(float inTotalUnits)
	{
		base.Activate(inTotalUnits);

		TreePool pool;

		if (agent.subchunkPools.TryGetValue(poolID, out pool))
		{
			TreePooledAbstract instance = pool.next;

			if (instance == null)
			{
				Debug.LogWarning(String.Format("Subchunk pool {0} is empty!", poolID));

				Condition((cn) => { return false; });
				isFinished = true;

				pool.LogEmpty();
			}
			else
			{
				length = instance.length;
				// Takes its length and id from the actual instance, so later depth sums match the
				// piece.
				poolID = instance.ID;

				// The position is only moved when the piece ends at or before the agent's
				// pending activation depth.
				if (inTotalUnits + length <= agent.pendingActivationUnits)
					instance.transform.position = Vector3.forward * inTotalUnits;

				instance.PostRemovedFromPool(inTotalUnits);
				instance.ApplyOffsets(parent.lightspaceOffset);

				lastSpawned = instance;
			}
		}
		else
		if (poolID != 0)
		{
			// Retries once with pool 0; if that is missing too, the last branch ends the node.
			Debug.LogWarning(String.Format("Couldn't find subchunk pool {0}! (Trying 0 as a fallback.)", poolID));		
			poolID = 0;

			Activate(inTotalUnits);
		}
		else
		{
			Debug.LogWarning(String.Format("Couldn't find subchunk pool {0}!", poolID));

			isFinished = true;

			Condition((c) => { return false; });
		}
	}

	public override void Tick() {}

	public override void Dump(string inPrefix, List<string> inLines)
	{
		string s = "\t" + inPrefix + string.Format("{0} {1} weight {2}", this, poolID, weight);
		inLines.Add(s);
	}

	public bool AttachTo(TreeChunk inChunk)
	{
		agent = inChunk.agent;
		parent = inChunk;

		if (agent != null)
		{
			// With no agent yet the attach is accepted; otherwise the subchunk pool must exist.
			if (agent.subchunkPools.ContainsKey(poolID))
				return true;
			else
				return false;
		}
		else
			return true;
	}

	public override bool PoolExists()
	{
		bool result = agent.subchunkPools.ContainsKey(poolID) && agent.subchunkPools[poolID].IsValid();

		if (!result)
		{
			Debug.LogWarning("Failed subchunk pool lookup: " + poolID);
			
			Condition((c) => { return false; });
		}

		return result;
	}
}
#endregion
