using System;
using UnityEngine;

/// <summary>
/// Object uses pattern below to move back and forth along X axis, will be used for Compactors
/// time-delay
/// start point
/// end points
/// seconds to move
/// repeat
/// </summary>
[AddComponentMenu("JALDANIX/Interactives/Sleepers/Mover Compactor")]
public class MoverForkLift : Sleeper
{
	[SerializeField] float initialStart;
	/// <summary>
	/// Not serialized: the lift height is always 2.
	/// </summary>
	float moveLength = 2.0f;
	[SerializeField] float moveRate = 10.0f;
	[SerializeField] float reverseDelay = 2.0f;
	
	float reverseCount = 0.0f;
	float initialDelay = 0.0f; //A pause before starting the loop
	
	Vector3 startPos;
	Vector3 stopPos;
	Vector3 startLocalPos;
	float moveTime = 0;
	float currentMoveTime = 0;
	
	void Awake()
	{
		initialStart = UnityEngine.Random.Range(0, initialStart);
		startPos = transform.position;
		startLocalPos = transform.localPosition;
		stopPos = startPos + transform.up * moveLength;
		// With the defaults, 2 / 10 = 0.2 seconds per leg.
		moveTime = moveLength / moveRate;
		currentMoveTime = 0;
	}

	protected override void OnEnable()
	{
		// Back at its place in its parent, so a piece disabled mid-leg or at the top starts a fresh
		// leg up from there.
		transform.localPosition = startLocalPos;
		startPos = transform.position;
		stopPos = startPos + transform.up * moveLength;
		currentMoveTime = 0;
		
		base.OnEnable();
	}
	
	void Update()
	{
		// The initial delay runs once. After that, a pause of reverseDelay comes before each leg
		// up or down.
		if(initialDelay < initialStart)
		{
			initialDelay += Time.deltaTime;
		}
		else if(reverseCount < reverseDelay)
		{
			Delay();
		}
		else
		{
			currentMoveTime += Time.deltaTime;
			// On overshoot the endpoints swap and time resets, so this frame sits on the reached
			// endpoint while the next pause begins.
			if (currentMoveTime > moveTime)
			{
				currentMoveTime = 0.0f;
				reverseCount = 0.0f;
				SwapPositions();	
			}
			transform.position = Vector3.Lerp(startPos, stopPos, currentMoveTime / moveTime);
		}
	}
	
	void Delay()
	{
		reverseCount += Time.deltaTime;
	}
	
	void SwapPositions()
	{
		var temp = startPos;
		startPos = stopPos;
		stopPos = temp;
	}
}
