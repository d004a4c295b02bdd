/*
 * Pool of one particle effect by ID. PlayParticle takes the next free effect, places and orients
 * it, then starts its emitters with the extra velocity; it returns false when none is available.
 */
using UnityEngine;

public class ParticlePool : Pool<ParticlePooled> {
	
	public ParticlePool(int inID) : base("particles" + inID, 20){
		ID = inID;
	}
	
	public int ID {get; protected set;}
	
	public bool PlayParticle(Vector3 inPosition, Vector3 inBonusVelocity, Quaternion inRotation){
		ParticlePooled p = next;
		if (p != null){
			p.transform.position = inPosition;
			p.transform.rotation = inRotation;
			// Position and rotation are set before the emitters start, so the first particles
			// appear at the new spot.
			p.PostRemovedFromPool(inBonusVelocity);
			return true;
		}
		return false;
	}
}
