using System.Collections.Generic;
using UnityEngine;
using ZalriVex;

/// <summary>
/// Shuffles all of the objects under this object's transform.
/// it uses all of the locations, and all of the directly placed
/// objects, and then assigns the locations randomly
/// </summary>
public class SymbolShuffle : Symbol
{
	GameObject[] children;
	Vector3[] offsets;
	
	void Awake()
	{
		// Only direct children are collected, not deeper descendants.
		List<GameObject> list = new List<GameObject>(5);
		foreach(Transform child in transform)
		{
			list.Add(child.gameObject);
		}
		
		children = new GameObject[list.Count];
		offsets = new Vector3[list.Count];
		
		for(int i = 0; i < list.Count; i++)
		{
			children[i] = list[i];
			// Slots are captured once, so every later shuffle draws from the original layout.
			offsets[i] = list[i].transform.localPosition;
		}
	}
	
	public override void Randomize()
	{
		List<Vector3> temp = new List<Vector3>(offsets);
		for(int i = 0; i < children.Length; i++)
		{
			// Each slot is removed after use, so no two children share a position. The integer
			// Range excludes the count.
			int idx = UnityEngine.Random.Range(0, temp.Count);
			children[i].transform.localPosition = temp[idx];
			temp.RemoveAt(idx);
		}
	}
}
