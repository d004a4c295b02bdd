/*
 * Generic node tree that lays pieces end to end along depth. A container keeps its children in
 * weighted sets keyed by id and picks one per slot by roulette over enabled links. It activates
 * that child at the running depth and advances the depth by the child's length plus scaled
 * padding. Overrides can take a child's slot, with displaced children parked on a stack and
 * resumed later. Init must run before ticking so the stack exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#region TreeContainer
public abstract class TreeContainer<SELF,CHILD> : TreeCommon<SELF>
	where SELF : TreeCommonBase
	where CHILD : TreeCommonBase
{
	public const int INVALID_ID 	= -9999;
	public const int GENERAL_SET 	= -256;

	protected Stack<CHILD> 						pendingChildren;
	protected Dictionary<int, TreeContainerSet> setMap;

	protected CHILD currentChild;

	/// <summary>
	/// Depth where the next child starts: the previous child's start plus its length and scaled
	/// padding.
	/// </summary>
	public float nextChildDepth { get { return lastChildLength + lastChildDepth; } }
	public float lastChildLength { get; protected set; }
	public float lastChildDepth { get; protected set; }
	public TreePooledAbstract lastChildSpawned { get; protected set; }
	public int lastChildPoolID { get; protected set; }
	
	public bool hasChildren	{ get { return setMap.Count > 0; } }

	protected virtual bool bWantsToFireNextChild { get { return currentChild.isFinished; } }
	/// <summary>
	/// The short-circuit matters: bWantsToFireNextChild reads currentChild, so it is only evaluated
	/// when a child exists.
	/// </summary>
	protected bool bShouldFireNextChild 	{ get { return !isFinished && (currentChild == null || bWantsToFireNextChild); } }

	protected CHILD nextChild 	
	{ 
		get 
		{ 
			// Order of choice: the current child's next sibling, then a parked child from the
			// stack, then a fresh weighted pick; with no current child it goes straight to the
			// pick.
			CHILD child = currentChild;

			if (child != null)
			{
				child = child.GetNextSibling() as CHILD;

				if (child == null && pendingChildren.Count > 0) child = pendingChildren.Pop();
			}

			if (child == null) child = PickNextChild();

			if (child != null)
			{
				// An override takes the slot and the chosen child is parked, so it comes back once
				// the override runs out of siblings.
				CHILD overrideChild = child.GetNextOverride() as CHILD;

				if (overrideChild != null)
				{
					pendingChildren.Push(child);
					child = overrideChild;
				}
			}        

			return child;
		} 
	}

	// "Constructors"
	public TreeContainer(TreeRoot inAgent) : base(inAgent) 
	{
		setMap = new Dictionary<int, TreeContainerSet>(10);

		// general set always exists
		setMap.Add(GENERAL_SET, new TreeContainerSet(20));
	}

	// Runtime
	public override void Activate(float inTotalUnits)
	{
		base.Activate(inTotalUnits);

		// Starts laying children at the activation depth with nothing placed yet.
		lastChildDepth = inTotalUnits;
		lastChildLength = 0.0f;
		lastChildPoolID = INVALID_ID;
	}

	public override void Init()
	{
		base.Init();

		pendingChildren = new Stack<CHILD>(3);
	}

	public override void Tick() 
	{
		if (bShouldFireNextChild)
		{
			currentChild = nextChild;

			if (currentChild != null)
			{
				currentChild.Activate(nextChildDepth);

				// Example: with depth 0 and length 40.96 the new child started at 40.96, so depth
				// becomes 40.96 and length becomes the child's length plus pad times the handler's
				// multiplier, e.g. 10 + 2×0.5 = 11.
				lastChildDepth += lastChildLength;
				lastChildLength = currentChild.length;
				lastChildPoolID = currentChild.poolID;

				if (currentChild.lastSpawned != null)
				{
					// Links the spawned piece under this node's own spawn and after the previous
					// sibling's spawn, building the chain chunks keep in next and their subchunk
					// lists.
					if (lastSpawned != null)
						lastSpawned.AddChild(currentChild.lastSpawned);

					if (lastChildSpawned != null)
						lastChildSpawned.SetNext(currentChild.lastSpawned);

					lastChildSpawned = currentChild.lastSpawned;
					lastChildLength += lastChildSpawned.padLength * agent.handler.GetPadLengthMultiplier();
				}

				// Finished once the next start passes this node's end, lastActivationUnits +
				// length.
				isFinished = nextChildDepth > lastActivationUnits + length;
			}
			else
			{
				Debug.LogWarning(string.Format("No child node to activate! ({0}) ({1})", this, poolID));
				isFinished = true;
			}
		}
		else
		if (currentChild != null)
		{
			currentChild.Tick();

			isFinished = nextChildDepth > lastActivationUnits + length;
		}
		else
			isFinished = true;
	}

	public override void Dump(string inPrefix, List<string> inLines)
	{
		inPrefix = "\t" + inPrefix;

		string s = inPrefix + string.Format("{0} {1} WEIGHT {2}", this, poolID, weight);
		inLines.Add(s);

		// sets happen after the default activation info
		foreach (KeyValuePair<int, TreeContainerSet> set in setMap)
			set.Value.Dump("\t" + inPrefix, inLines, set.Key);
	}

	public override void ClearPendingChildren()
	{
		// Clears the current child, then every parked child in stack order, leaving the stack
		// empty.
		CHILD child = currentChild;

		while (child != null)
		{
			child.ClearPendingChildren();

			if (pendingChildren.Count > 0)
				child = pendingChildren.Pop();
			else
				child = null;
		}

		currentChild = null;
	}


	/// <summary>
	/// Defaults: the general set and a base weight of 0.5.
	/// </summary>
	public bool AddChild(CHILD inChild) { return AddChild(inChild, GENERAL_SET); }
	public bool AddChild(CHILD inChild, int inSet) { return AddChild(inChild, inSet, 0.5f); }

	public virtual bool AddChild(CHILD inChild, int inSet, float inWeight)
	{
		TreeContainerSet set;
		
		// Sets are created on first use, so any id is accepted.
		if (!setMap.TryGetValue(inSet, out set))
		{
			set = new TreeContainerSet(20);
			setMap.Add(inSet, set);
		}

		return set.AddLink(inChild, inWeight);
	}

	protected virtual CHILD PickNextChild() 
	{
		// Tries the agent's current set first and falls back to the general set when that set is
		// missing or yields nothing.
		int currentSet = agent.currentNodeSet;

		if (currentSet != GENERAL_SET)
		{
			TreeContainerSet set;
			setMap.TryGetValue(currentSet, out set);

			if (set != null)
			{
				CHILD item = set.PickNextChild() as CHILD;
				if (item != null) return item;
			}
		}

		return setMap[GENERAL_SET].PickNextChild() as CHILD;
	}
}
#endregion

#region TreeContainerLink
public class TreeContainerLink
{
	public TreeContainerLink(TreeCommonBase inTarget, float inBaseWeight) 
	{ 
		target 		= inTarget; 
		baseWeight 	= inBaseWeight; 
		isEnabled 	= wasEnabled = false;
		currentWeight = lastWeight = 0.0f;	
	}

	public TreeCommonBase target { get; protected set; }
	public bool isEnabled { get; protected set; }
	public bool wasEnabled { get; protected set; }
	public float currentWeight { get; protected set; }
	public float lastWeight { get; protected set; }
	public float baseWeight { get; protected set; }

	public void PreTick()
	{
		wasEnabled = isEnabled;
		isEnabled = target.CheckEnabled();

		lastWeight = currentWeight;
		// Effective weight is the target's live weight plus the fixed base; links start disabled
		// with weight 0, so the first PreTick counts every enabled link as newly enabled.
		currentWeight = target.weight + baseWeight;
	}
}
#endregion

#region TreeContainerSet
/// <summary>
/// A weighted list of children. totalWeight holds the sum of currentWeight over enabled links and
/// is updated by PreTick and by RemoveLinkAt.
/// </summary>
public class TreeContainerSet
{
	public TreeContainerSet(int inCapacity) { links = new List<TreeContainerLink>(inCapacity); }

	public float totalWeight { get; protected set; }
	public List<TreeContainerLink> links { get; protected set; }

	public bool AddLink(TreeCommonBase inTarget, float inWeight)
	{
		links.Add(new TreeContainerLink(inTarget, inWeight));

		return true;
	}

	public void RemoveLinkAt(int index)
	{
		if (links[index].isEnabled)
			totalWeight -= links[index].currentWeight;
		links.RemoveAt(index);
	}

	public void Dump(string inPrefix, List<string> inLines, int inKey)
	{
		// Refreshes totalWeight and the links' snapshots before printing.
		PreTick();

		string s = inPrefix + string.Format("SET {0} twt {1}", inKey, totalWeight);
		inLines.Add(s);

		inPrefix = "\t" + inPrefix;

		foreach (TreeContainerLink link in links)
		{
			string s2 = inPrefix + string.Format("LINK weight {1} {2}", link.target.poolID, link.baseWeight, link.target.CheckEnabled() ? "enabled" : "DISABLED"); 
			inLines.Add(s2);

			link.target.Dump(inPrefix, inLines);
		}
	}

	public TreeCommonBase PickNextChild()
	{
		if (links.Count < 1)
			Debug.LogWarning("Set has no links at all!");

		PreTick();

		// Roulette pick. Example: enabled weights 0.5 and 1.5 give a total of 2.0, and a random
		// 0.6 gives 1.2; after the first link 0.7 remains, after the second −0.8, so the second is
		// returned. With no enabled link it returns null.
		float count = UnityEngine.Random.value * totalWeight;

		for (int i = 0; i < links.Count; i++)
		{
			if (links[i].isEnabled)
			{
				count -= links[i].currentWeight;

				if (count < float.Epsilon)
					return links[i].target;
			}
		}

		return null;
	}

	private void PreTick()
	{
		// Newly enabled links add their current weight, newly disabled ones remove their last
		// weight, and an enabled link whose weight changed adds the difference. Example: a total
		// of 2.0 from 0.5 and 1.5 becomes 3.0 when the second rises to 2.5.
		for (int i = 0; i < links.Count; i++)
		{
			links[i].PreTick();

			if (links[i].isEnabled != links[i].wasEnabled)
			{
				if (links[i].isEnabled)
					totalWeight += links[i].currentWeight;
				else
					totalWeight -= links[i].lastWeight;
			}
			else
			if (links[i].isEnabled && links[i].currentWeight != links[i].lastWeight)
			{
				// A weight that drops to zero or below removes the old weight entirely rather than
				// the difference.
				if (links[i].currentWeight > 0)
					totalWeight += links[i].currentWeight - links[i].lastWeight;
				else
					totalWeight -= links[i].lastWeight;
			}
		}
	}
}
#endregion
