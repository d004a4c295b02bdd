/*
 * Plays a randomly chosen slam clip each time the base mover swaps endpoints, so the clip list
 * must be non-empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoverSpaceCompactor : Mover
{
	public SuperAudioSource slamSuperAudioSource;
	public List<AudioClip> slamClipList;
	
	protected override void SwapPositions()
	{
		base.SwapPositions();
		slamSuperAudioSource.clip = slamClipList[ UnityEngine.Random.Range(0, slamClipList.Count) ];
		slamSuperAudioSource.Play();
	}
}
