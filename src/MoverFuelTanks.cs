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
public class MoverFuelTanks : Sleeper
{
	[SerializeField] float moveRate = 5.0f;
	[SerializeField] float moveLength = 10.0f;
	[SerializeField] float initialStart = 2.0f;
	[SerializeField] float reverseDelay = 1.0f;
	
	float reverseCount = 0.0f;
	float initialDelay = 0.0f; //A pause before starting the loop
	
	Vector3 startPos;
	Vector3 stopPos;
	float startX;
	float moveTime = 0;
	float currentMoveTime = 0;
	
	void Awake()
	{
		// Rolled once per instance, somewhere between 0 and the Inspector value, so neighbouring
		// tanks are out of step.
		initialStart = UnityEngine.Random.Range(0, initialStart);
		startPos = transform.position;
		stopPos = startPos + transform.right * moveLength;
		// Kept apart from startPos so OnEnable can restore the original x while keeping any later
		// y and z.
		startX = transform.position.x; // we do this separately here, so we can take other tweaks into account.
		
		// With the defaults, 10 / 5 = 2 seconds per leg.
		moveTime = moveLength / moveRate;
		currentMoveTime = 0;
	}

	protected override void OnEnable()
	{
		// Resets only x, so re-enabling always restarts the slide from its Awake position.
		transform.position = new Vector3(startX, transform.position.y, transform.position.z);
		
		startPos = transform.position;
		stopPos = startPos + transform.right * moveLength;
		
		base.OnEnable();
	}
	
	void Update()
	{
		// The initial delay runs once. After that, a pause of reverseDelay comes before each leg.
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
			// On overshoot the endpoints swap and time resets to 0, holding this frame on the
			// reached endpoint.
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
