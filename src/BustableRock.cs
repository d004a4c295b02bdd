/*
 * When a collider with the configured tag enters, hides the rock mesh, emits every debris emitter
 * and plays the attached audio if there is any.
 */
using UnityEngine;

public class BustableRock : MonoBehaviour 
{
	[SerializeField]
	private MeshRenderer rockMesh;
	[SerializeField]
	private ParticleEmitter[] debris;
	[SerializeField]
	private string tag;
	
	public void OnTriggerEnter (Collider pOther)
	{
		if (pOther.tag == tag)
		{
			rockMesh.enabled = false;
			
			for (int i = 0; i < debris.Length; ++i)
				debris[i].Emit ();
			
			if (audio != null)
				audio.Play ();
		}
	}
}
