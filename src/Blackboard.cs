/*
 * Keeps a running unit counter plus two integer-keyed tables: flags hold arbitrary float values,
 * and signals hold the counter value at which each signal last fired. Tick, HardTick and BackTick
 * move the counter. Callers stamp signals with Signal, then ask how far behind the counter a stamp
 * lies through TimeSinceSignal or DoSignalCondition. Flag actions read a missing flag as 0 before
 * writing, while flag conditions treat a missing flag as false.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

public class Blackboard
{
	private float totalUnits;
	private Dictionary<int, float> flags = new Dictionary<int, float>(50);
	private Dictionary<int, float> signals = new Dictionary<int, float>(50);
	
	public void Tick(float inDelta)
	{
		totalUnits += inDelta;
	}
	
	public void HardTick(float inTotal)
	{
		totalUnits = inTotal;
	}
	
	public void SetFlag(int inFlag, float inValue)
	{
		if(flags.ContainsKey(inFlag))
			flags[inFlag] = inValue;
		else
			flags.Add(inFlag, inValue);
	}

	public void DoFlagAction(int inFlag, float inValue, BFlagAction inAction)
	{
		switch(inAction)
		{
			case BFlagAction.Set: SetFlag(inFlag, inValue); break;
			// A missing flag reads as 0, so Add 5 on an unset flag stores 5 and Min 3 on an unset
			// flag stores 0.
			case BFlagAction.Add: SetFlag(inFlag, GetFlag(inFlag) + inValue); break;
			case BFlagAction.Sub: SetFlag(inFlag, GetFlag(inFlag) - inValue); break;
			case BFlagAction.Min: SetFlag(inFlag, Mathf.Min(GetFlag(inFlag), inValue)); break;
			case BFlagAction.Max: SetFlag(inFlag, Mathf.Max(GetFlag(inFlag), inValue)); break;
			default: throw new System.InvalidOperationException();
		}
	}

	public bool DoFlagCondition(int inFlag, float inValue, BFlagCondition inCondition)
	{
		// An unset flag fails every comparison; None reduces the check to existence alone.
		if(inCondition == BFlagCondition.None || !HasFlag(inFlag))
			return HasFlag(inFlag);

		switch(inCondition)
		{
			case BFlagCondition.EQ: return GetFlag(inFlag) == inValue;
			case BFlagCondition.GT: return GetFlag(inFlag) > inValue;
			case BFlagCondition.GTE: return GetFlag(inFlag) >= inValue;
			case BFlagCondition.LT: return GetFlag(inFlag) < inValue;
			case BFlagCondition.LTE: return GetFlag(inFlag) <= inValue;
			case BFlagCondition.Approx: return Mathf.Approximately(GetFlag(inFlag), inValue);
			default: throw new System.InvalidOperationException();
		}
	}
	
	public bool DoSignalCondition(int inSignal, float inValue, BSignalCondition inCondition)
	{
		if(inCondition == BSignalCondition.Exists)
			return signals.ContainsKey(inSignal);
		
		switch(inCondition)
		{
			// An unstamped signal yields float.MaxValue, so NewerThan is false and OlderThan true
			// for any finite threshold.
			case BSignalCondition.NewerThan: return TimeSinceSignal(inSignal, totalUnits) < inValue;
			case BSignalCondition.OlderThan: return TimeSinceSignal(inSignal, totalUnits) > inValue;
			default: throw new System.InvalidOperationException();
		}
	}
	
	public void Signal(int inSignal, float inTime)
	{
		if(signals.ContainsKey(inSignal))
			signals[inSignal] = inTime;
		else
			signals.Add(inSignal, inTime);
	}
	
	public bool HasFlag(int inFlag)
	{
		return flags.ContainsKey(inFlag);
	}
	
	public float GetFlag(int inFlag)
	{
		return flags.ContainsKey(inFlag) ? flags[inFlag] : 0;
	}
	
	public bool HasSignal(int inSignal)
	{
		return signals.ContainsKey(inSignal);
	}
	
	public float TimeSinceSignal(int inSignal, float inTime)
	{
		return signals.ContainsKey(inSignal) ? inTime - signals[inSignal] : float.MaxValue;
	}

	public void BackTick(float inBackAmount) {
		totalUnits -= inBackAmount;
		
		// Keys are copied first because writing through the indexer while enumerating Keys would
		// invalidate the enumerator. Shifting every stamp by the same amount keeps each
		// TimeSinceSignal unchanged: counter 150, stamp 100, back 40 gives 110 and 60, still 50
		// apart.
		var keys = new List<int>(signals.Keys);
		for(int i=0; i<keys.Count; i++)
		{
			signals[keys[i]] -= inBackAmount;
		}
	}
}
