/*
 * Plays the attached AudioSource whenever it collides with an object tagged Kovo UI.
 */
using UnityEngine;

public class CollisionPlaySound : MonoBehaviour
{
	void OnCollisionEnter(Collision inCollision)
	{
		if (inCollision.gameObject.tag == "Kovo UI")
		{
			audio.Play();
		}
	}
}
