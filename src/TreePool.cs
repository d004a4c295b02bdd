/*
 * Pool of clones of the scene pieces sharing one id. The first piece added is kept as a template
 * and only its clones are pooled. Each piece handed out is queued for recovery in spawn order and
 * returned once the distance passes its recoveryTime, and the pool grows by cloning when refilled.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreePool : Pool<TreePooledAbstract>
{
	private const int DEFAULT_POOL_SIZE = 50;

	public int ID { get; protected set; }
	public int count { get; protected set; }
	public int max { get; protected set; }
	public int min { get; protected set; }

	private int exhaustCount;

	private Queue<TreePooledAbstract> recoveryQueue;
	private TreePooledAbstract original;

	private bool bFirst = true;

	private Transform poolParent;
	
	public override TreePooledAbstract next 
	{ 
		get 
		{ 
			TreePooledAbstract ret = base.next;

			if (bFirst)
			{
				// min starts at the count seen at the first request and then tracks the lowest
				// count; max tracks the highest.
				min = count;
				bFirst = false;
			}

			if (ret != null)
			{
				recoveryQueue.Enqueue(ret);

				count--;

				min = Mathf.Min(min, count);
			}

			return ret;
		} 
	}

	public TreePool(string inName, int inID) : base(inName + inID, DEFAULT_POOL_SIZE) 
	{ 
		ID = inID;
		poolParent = new GameObject(name).transform;
		poolParent.parent = EndlessHandler.poolParent;
		recoveryQueue = new Queue<TreePooledAbstract>(DEFAULT_POOL_SIZE);
	}

	public override void Add(TreePooledAbstract inMember)
	{
		if (original == null)
		{
			original = inMember;
			
			if (original == null)
				Debug.LogError("wtf:"+name);
		
			// The template stays out of the pool; this single clone re-enters Add through the else
			// branch.
			AddClones(original, 1);
		}
		else
		{
			base.Add(inMember);

			count++;
			max = Mathf.Max(max, count);
		}
	}

	public override bool TryRefill()
	{
		if (original != null)
		{
			exhaustCount++;
			// Each refill clones more than the last: 2, then 4, then 6.
			AddClones(original, exhaustCount * 2);

			return true;
		}

		return false;
	}

	public void CheckRecovery(float inTotalUnits)
	{
		if (recoveryQueue.Count > 0)
		{
			// Only the oldest piece is checked, so at most one piece returns per call.
			TreePooledAbstract front = recoveryQueue.Peek();

			if (front.recoveryTime < inTotalUnits)
				ForceRecovery();
		}
	}

	public void TotalRecovery()
	{
		while (recoveryQueue.Count > 0)
			ForceRecovery();
	}

	public void LogEmpty()
	{
		Debug.LogError("Internal: " + name + "is empty. Original '" + original + "', members " + memberCount + ", recovery" + recoveryQueue.Count);
	}

	public bool IsValid()
	{
		return original != null;
	}

	private void ForceRecovery()
	{
		// ReturnToPool puts the piece back through Add, which raises count.
		recoveryQueue.Dequeue().ReturnToPool();
	}

	private void AddClones(TreePooledAbstract inOriginal, int inCount)
	{
		for (int i = 0; i < inCount; i++)
		{
			GameObject clone = GameObject.Instantiate(inOriginal.gameObject, inOriginal.gameObject.transform.position, inOriginal.gameObject.transform.rotation) as GameObject;
			
			clone.transform.parent = poolParent;

			Add(clone.GetComponent<TreePooledAbstract>());
		}
	}
}
