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
public class MoverCompactor : Sleeper
{
	/// <summary>
	/// Not serialized in this class: distance along transform.right, fixed in Awake and OnEnable.
	/// </summary>
	[SerializeField] float moveLength = 8.0f;
	[SerializeField] float moveRate = 1.0f;
	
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
		// Rolled once per instance, somewhere between 0 and the Inspector value, so copies of this
		// piece start out of step. The rolled value replaces the serialized one.
		initialStart = UnityEngine.Random.Range(0, initialStart);
		startPos = transform.position;
		stopPos = startPos + transform.right * moveLength;
		startX = transform.position.x; // we do this separately here, so we can take other tweaks into account.
		
		// Seconds per leg. With the defaults, 8 / 1 = 8 seconds.
		moveTime = moveLength / moveRate;
		currentMoveTime = 0;
	}

	protected override void OnEnable()
	{
		// Snaps back to the x recorded in Awake, so a re-enabled piece restarts from its original
		// spot rather than from where it stopped mid-travel.
		transform.position = new Vector3(startX, transform.position.y, transform.position.z);
		
		startPos = transform.position;
		stopPos = startPos + transform.right * moveLength;
		currentMoveTime = 0;
		reverseCount = 0;
		
		base.OnEnable();
	}
	
	void Update()
	{
		// The initial delay runs once. After that, a pause of reverseDelay comes before every leg.
		if(initialDelay < initialStart)
		{
			initialDelay += Time.deltaTime;
		}
		else if(reverseCount < reverseDelay)
		{
			reverseCount += Time.deltaTime;
		}
		else
		{
			currentMoveTime += Time.deltaTime;
			// On overshoot the endpoints swap and time resets to 0, so this frame lerps to the
			// endpoint just reached and the next pause starts there.
			if (currentMoveTime > moveTime)
			{
				currentMoveTime = 0.0f;
				reverseCount = 0.0f;
				SwapPositions();	
			}
			transform.position = Vector3.Lerp(startPos, stopPos, currentMoveTime / moveTime);
		}
	}
	
	void SwapPositions()
	{
		var temp = startPos;
		startPos = stopPos;
		stopPos = temp;
	}

}
