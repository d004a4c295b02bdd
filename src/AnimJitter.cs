/*
 * Counts down a random delay each time the component is enabled, then enables and plays the legacy
 * animation; disabling switches the animation off again.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Sleepers/Anim Jitter")]
public class AnimJitter : Sleeper
{
	
	[SerializeField]
	private float min;
	private float current;
	[SerializeField]
	private float max = 0.5f;


	protected override void OnDisable ()
	{
		
		base.OnDisable ();
		animation.enabled = false;
	}
	
	protected override void OnEnable ()
	{
		base.OnEnable ();
		// The countdown restarts at a random value between min and max, so with the defaults it
		// lies between 0 and 0.5 seconds.
		current =+ Random.Range(min, max);
	}
	
	private void Update()
	{
		
		current -= Time.deltaTime;
		
		// The animation starts only once the countdown has gone below zero.
		if (current < 0f)
		{

			animation.enabled = true;
			animation.Play();
		}
	}

}
