/*
 * Plays particles on a hidden group's nodes when they are hidden or shown, and a sound when they
 * are shown.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Hidden/HiddenFX")]
[RequireComponent(typeof(HiddenGroup))]
public class HiddenFX : MonoBehaviour
{
	[SerializeField]
	private int hideParticlePoolID;
	[SerializeField]
	private int unHideParticlePoolID;
	[SerializeField]
	private SuperAudioSource unHideSuperAudioSource;
	
	public void PlayFXOnNodes(HiddenNode[] nodes, bool inHidden)
	{
		// do particles
		
		int poolID = inHidden ? hideParticlePoolID : unHideParticlePoolID;
		// A pool ID of 0 means no particles for that direction, and an ID missing from the
		// particle root also plays none.
		if(poolID != 0)
		{
			ParticlePool particlePool = null;
			KovoFinder.instance.particleRoot.particlePools.TryGetValue(poolID, out particlePool);
			
			// Only nodes that allow particles get one, each at that node's position and rotation
			// with zero velocity.
			for(int i = 0; i < nodes.Length; i++)
				if(particlePool != null && nodes[i].shouldPlayParticle)
					particlePool.PlayParticle(nodes[i].transform.position, Vector3.zero, nodes[i].transform.rotation);
		}
		
		// do Sounds
		if(!inHidden && unHideSuperAudioSource != null)
			unHideSuperAudioSource.Play();
	}
}
