/*
 * Builds tree nodes whose behaviour comes from registered delegates. Conditions must all pass for
 * the node to be enabled, actions run on every activation, and override and sibling candidates are
 * kept in ordered lists. TreeCommon<SELF> passes the concrete node type into each delegate.
 * TreeCommonBase holds the shared state: last activation depth, activation count, finished flag,
 * weight, length, pool ID and challenge tags. Activation records that state first and then fires
 * the actions, so actions see the updated depth and count.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

public abstract class TreeCommon<SELF> : TreeCommonBase where SELF : TreeCommonBase
{
	public delegate bool ConditionFunc(SELF inSelf);
	public delegate void ActionFunc(SELF inSelf);
	public delegate SELF SiblingFunc(SELF inSelf);

	protected List<ConditionFunc>	conditions;
	protected List<ActionFunc> actions;
	protected List<SiblingFunc> overrides;
	protected List<SiblingFunc> siblings;
	
	public TreeCommon(TreeRoot inAgent)
	: base(inAgent)
	{
		conditions = new List<ConditionFunc>(5);
		actions = new List<ActionFunc>(3);
		overrides = new List<SiblingFunc>(3);
		siblings = new List<SiblingFunc>(3);
	}
	
	public void Condition(ConditionFunc inCondition)
	{
		conditions.Add(inCondition);
	}
	
	public void Action(ActionFunc inAction)
	{
		actions.Add(inAction);
	}

	public void Override(SiblingFunc inOverride)
	{
		overrides.Add(inOverride);
	}
	
	public void Sibling(SiblingFunc inSibling)
	{
		siblings.Add(inSibling);
	}
	
	public void FireActions()
	{
		for(int i=0; i<actions.Count; i++)
			actions[i].Invoke(this as SELF);
	}
	
	public override TreeCommonBase GetNextOverride()
	{
		return EvaluateSiblingStack(overrides) as SELF;
	}

	public override TreeCommonBase GetNextSibling()
	{
		return EvaluateSiblingStack(siblings);
	}

	public override bool CheckEnabled()
	{
		bool c = true;
		// All conditions are ANDed, and evaluation stops at the first false; a node with no
		// conditions is enabled.
		for(int i=0; c && i<conditions.Count; c = conditions[i].Invoke(this as SELF), i++)
		{}
		return c;
	}
	
	public override void Activate(float inTotalUnits)
	{
		base.Activate(inTotalUnits);
		FireActions();
	}

	public void MaxActivationCount(int inCount) {
		// MaxActivationCount(3) allows exactly three activations, since the count is checked
		// before Activate increments it.
		Condition((c) => c.activationCount < inCount);
	}

	public void ReactivationDelay(float inDelay) {
		// With the last activation at 100 and the pending depth at 130, a delay of 50 fails until
		// the pending depth reaches 150.
		Condition((c) => c.pendingActivationUnits - c.lastActivationUnits >= inDelay);
	}

	public void DisabledBefore(float inDelay) {
		Condition((c) => c.pendingActivationUnits > inDelay);
	}

	public void DisabledBeforeOnFirstRun(float inDelay)
	{
		// Outside the first run this condition always passes.
		Condition((c) => !c.agent.handler.isFirstRun || c.pendingActivationUnits > inDelay);
	}

	public void DisabledAfter(float inDelay) {
		Condition((c) => c.pendingActivationUnits <= inDelay);
	}
	
	private TreeCommonBase EvaluateSiblingStack(List<SiblingFunc> inStack)
	{
		// Candidates are tried in registration order. The first one that is non-null, enabled and
		// backed by an existing pool wins; otherwise the result is null.
		for (int i = 0; i < inStack.Count; i++) 
		{
			SELF result = inStack[i].Invoke(this as SELF);
			if( result != null && result.CheckEnabled() && result.PoolExists() )
				return result;
		}
		return null;
	}
}

public abstract class TreeCommonBase
{
	public TreeCommonBase(TreeRoot inAgent)
	{
		agent = inAgent;
		challenges = new List<int>(10);
	}
	
	public TreeRoot agent
	{
		get;
		protected set;
	}
	
	public bool isFinished
	{
		get;
		protected set;
	}
	
	public float lastActivationUnits
	{
		get;
		protected set;
	}
	
	public int activationCount
	{
		get;
		protected set;
	}
	
	/// <summary>
	/// Check whether to self-delete immediately upon activation.
	/// </summary>
	public bool bAutoFinish
	{
		get;
		protected set;
	}
	
	public float weight
	{
		get;
		protected set;
	}
	
	public float length
	{
		get;
		protected set;
	}
	
	public int poolID
	{
		get;
		protected set;
	}

	public abstract float pendingActivationUnits { get; }
	public TreePooledAbstract lastSpawned { get; protected set; }
	protected List<int> challenges { get; private set; }

	public virtual void Init()
	{
		bAutoFinish = false;
	}
	
	public virtual void Activate(float inTotalUnits)
	{
		lastActivationUnits = inTotalUnits;
		activationCount++;
		// A node with bAutoFinish set reports finished straight after each activation; Init clears
		// the flag.
		isFinished = bAutoFinish;
	}
	
	public virtual TreeCommonBase GetNextSibling()
	{
		return null;
	}

	public virtual TreeCommonBase GetNextOverride()
	{
		return null;
	}
	
	public virtual void SetWeight(float inWeight)
	{
		weight = inWeight;
	}
	
	public void AddWeight(float inGain)
	{
		// Goes through the virtual SetWeight, so subclasses that override it also see additions.
		SetWeight(weight + inGain);
	}
	
	public virtual void ClearPendingChildren()
	{}

	public abstract bool CheckEnabled();

	public bool IsForChallenge(int inChallengeID)
	{
		return challenges.Contains(inChallengeID);
	}
	
	public void AddChallenge(int inChallengeID)
	{
		challenges.Add(inChallengeID);
	}

	public abstract void Tick();
	public abstract void Dump(string inPrefix, List<string> inLines);
	
	public abstract bool PoolExists();
}
