using UnityEngine;

[RequireComponent (typeof (Animation))]
public class KovoMainMenu : MonoBehaviour
{
	// Member Variables

	// Animation Setup Variables
	[SerializeField]
	private AnimationClip slowClip;
	
	[SerializeField]
	private AnimationClip fastClip;
	
	private readonly Vector3 FORWARD = new Vector3(0.0f, 0.0f, 1.0f);
	
	// Public
	// Editor
	// - - -
	private Vector3 oldForward;	
	private Vector3 forward;
	private TimeTrigger rotateTrigger;
	private TimeTrigger speedTrigger;
	[SerializeField]
	private float maxSpeed = 30.0f;
	
	private void Awake() 
	{
		rotateTrigger = gameObject.AddComponent<TimeTrigger>();
		rotateTrigger.enabled = false;
		// Turning lasts about 0.05 seconds, speeding up 0.5 seconds, which is also the animation
		// crossfade time.
		rotateTrigger.duration = 0.051f;
		
		speedTrigger = gameObject.AddComponent<TimeTrigger>();
		speedTrigger.enabled = false;
		speedTrigger.duration = 0.5f;

	}
	
	// Editor
	private void OnRun (Vector3 pPosition)
	{
	    animation.CrossFade(fastClip.name, speedTrigger.duration);
		
		// old forward used for interpolating towards
		oldForward = transform.forward;
		forward = pPosition - transform.position;
		// Direction ignores distance; only the heading toward the button matters.
		forward.Normalize ();
		
		speedTrigger.OnStart ();
		rotateTrigger.OnStart ();
		
	}
	
	private void OnTriggerEnter (Collider pOther)
	{
		
		// old forward used for interpolating towards
		oldForward = transform.forward;
		// Used FORWARD because kovo main menu already faces the correct direction.
		forward = FORWARD;
		
		rotateTrigger.OnStart ();
	}
	
	
	
	// - - -
	
	
	private void Update ()
	{
		Vector3 direction = transform.forward;
		// When no trigger runs, current speed and facing are kept.
		float speed = rigidbody.velocity.magnitude;
		
		// make sure he runs the right way when he's in the process of turning
		if (rotateTrigger.enabled)
		{
			// got to convert the time to a value form 0 to 1 from start to end
			float progress = rotateTrigger.progress;
			direction = Vector3.Slerp (oldForward, forward, progress);
		}
		if (speedTrigger.enabled)
		{
			// got to convert the time to a value form 0 to 1 from start to end
			float progress = speedTrigger.progress;
			// Speed ramps linearly from 0 to maxSpeed, e.g. half way through 0.5 seconds gives 15.
			speed = Mathf.Lerp (0.0f, maxSpeed, progress);
		}
		rigidbody.velocity = direction * speed;
		// Facing follows the movement direction every frame.
		transform.LookAt (transform.position + direction);
	}
	
	private void PlayFootstepSound()
	{}
}
