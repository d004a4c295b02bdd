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
public class MoverPanelPopUp : Sleeper
{
	[SerializeField] float moveRate = 1.0f;
	
	[SerializeField] float initialStart = 2.0f;
	[SerializeField] float reverseDelay = 1.0f;
	[SerializeField] bool reversable = true;
	
	float initialDelay = 0.0f; //A pause before starting the loop
	/// <summary>
	/// Starts at 1, so with the default reverseDelay of 1 the first pop-up begins without a pause.
	/// </summary>
	float reverseCount = 1;
	/// <summary>
	/// Not serialized: with moveRate 1 a leg takes 1.75 seconds.
	/// </summary>
	float moveLength = 1.75f;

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
		moveTime = moveLength / moveRate;
		currentMoveTime = 0;
	}

	protected override void OnEnable()
	{
		transform.localPosition = startLocalPos;
		startPos = transform.position;
		stopPos = startPos + transform.up * moveLength;
		// Clears progress so a re-enabled panel pops up again from its place in its parent.
		currentMoveTime = 0;
		reverseCount = 1;
		base.OnEnable();
	}
	
	void Update()
	{
		if(initialDelay < initialStart)
		{
			initialDelay += Time.deltaTime;
		}
		else if(reverseCount < reverseDelay)
		{
			// When not reversable, reverseCount stays at 0 after the first leg, so the panel stays
			// at the end it reached.
			if(reversable)
			{
				Delay();
			}
		}
		else
		{
			currentMoveTime += Time.deltaTime;
			// On overshoot the endpoints swap and time resets to 0, holding this frame on the
			// reached end.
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
