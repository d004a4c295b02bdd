/*
 * Spins the object about a local axis at a set number of turns per second.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
	[SerializeField]
	float revolutionPerSecond = 1.0f;
	
	[SerializeField]
	Vector3 axis = new Vector3(0.0f, 0.0f, 0.0f);
	
	void Update()
	{
		// One turn is 2π radians. At 0.5 turns per second and a deltaTime of 0.02, the object
		// turns about 0.063 radians this frame.
		float radiansThisFrame = Time.deltaTime * 2.0f * Mathf.PI * revolutionPerSecond;
		
		transform.RotateAroundLocal(axis, radiansThisFrame);
	}
}
