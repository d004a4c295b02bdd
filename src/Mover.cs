/*
 * Moves an object back and forth along one axis, waiting startDelay seconds first and pausing
 * reverseDelay seconds at each end. Awake works out the direction, end point and travel time;
 * OnEnable snaps the moving axis back to where it started; Update counts the delays and
 * interpolates between the two ends.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Sleepers/Mover")]
public class Mover : Sleeper
{
	#region Variables
	
	protected float moveTime;
	protected float currentMoveTime;
	protected float initialDelay;
	protected float startGlobal;
	
	protected Vector3 startPos;
	protected Vector3 stopPos;
	protected Vector3 moveVector;
	[SerializeField]
	protected MoveAxis moveAxis;
	[SerializeField]
	protected float reverseDelay;
	/// <summary>
	/// Starts at 1, so when reverseDelay is 1 or less there is no pause before the first move.
	/// </summary>
	protected float reverseCount = 1;
	[SerializeField]
	protected float moveLength = 1;
	[SerializeField]
	protected float moveRate = 1;
	[SerializeField]
	protected float startDelay = 2;
	
	#endregion

	#region Methods
	
	private void Awake()
	{
		//turn the direction into just a direction.
		moveVector = MoveAxisToVector(moveAxis)*moveRate;
		startPos = transform.position;
		// Example: length 4 and rate 2 give a step of 2 units per axis unit, so the end point lies
		// 8 units away.
		stopPos = startPos + moveVector*moveLength;
		// With the same numbers the trip takes 4 / 2 = 2 seconds.
		moveTime = moveLength / moveRate;
		currentMoveTime = 0;

	}
	
	protected override void OnEnable()
	{
		
		// The moving axis goes back to startGlobal, the position MoveAxisToVector recorded in Awake.
		initialDelay = 0;
		
		// Only the moving axis is reset; the other two coordinates keep their current values.
		switch(moveAxis)
		{
		case MoveAxis.X:
			transform.position = new Vector3(startGlobal, transform.position.y, transform.position.z);
			break;
		case MoveAxis.Y:
			transform.position = new Vector3(transform.position.x, startGlobal, transform.position.z);
			break;
		case MoveAxis.Z:
			transform.position = new Vector3(transform.position.x, transform.position.y, startGlobal);
			break;
		// nX moves along negative x but resets the x coordinate just like X.
		case MoveAxis.nX:
			transform.position = new Vector3(startGlobal, transform.position.y, transform.position.z);
			break;
		}
		
		startPos = transform.position;
		stopPos = startPos + moveVector*moveLength;
		currentMoveTime = 0;
		base.OnEnable();
	}
	
	protected virtual void Update()
	{
		
		// After each enable the object stands still until startDelay seconds have passed.
		if(initialDelay < startDelay)
			initialDelay+= Time.deltaTime;
		else
		{
			// A reverseDelay of zero or less skips the pause at the ends.
			if(reverseCount < reverseDelay && reverseDelay > 0)
				reverseCount+= Time.deltaTime;
			else
			{
				currentMoveTime += Time.deltaTime;
				
				// On reaching the end, time and pause restart and the ends swap, so the next frame
				// starts from where the object stopped.
				if(currentMoveTime > moveTime)
				{
					currentMoveTime = 0;
					reverseCount = 0;
					SwapPositions();
				}
				
				// Example: after 1 second of a 2-second trip the object sits halfway between the
				// two ends.
				transform.position = Vector3.Lerp( startPos, stopPos, currentMoveTime/moveTime );
			}
		}
	}
	
	#endregion
	
	#region Helpers

	/// <summary>
	/// Besides returning the unit direction, this records the starting coordinate on that axis in
	/// startGlobal for OnEnable.
	/// </summary>
	private Vector3 MoveAxisToVector(MoveAxis inAxis)
	{
		switch(inAxis)
		{
		case MoveAxis.X:
			startGlobal = transform.position.x;
			return Vector3.right;
		case MoveAxis.Y:
			startGlobal = transform.position.y;
			return Vector3.up;
		case MoveAxis.Z:
			startGlobal = transform.position.z;
			return Vector3.forward;
		case MoveAxis.nX:
			startGlobal = transform.position.x;
			return Vector3.left;
		default:
			// Any other axis value throws, which stops Awake.
			throw new System.NotImplementedException("Missing axis reference!");
		}
	}
	
	protected virtual void SwapPositions()
	{		
		Vector3 temp = startPos;
		startPos = stopPos;
		stopPos = temp;
	}
	
	#endregion
	
	/// <summary>
	/// nX is the only negative direction.
	/// </summary>
	public enum MoveAxis
	{
		X = 0,
		Y = 1,
		Z = 2,
		nX = 3,
	}
	
}
