/*
 * Base for Kovo components that disable on death and re-enable on respawn.
 */
using UnityEngine;

public abstract class KovoBehaviour : MonoBehaviour
{
	public virtual void KovoDied()
	{
		enabled = false;
	}
	
	public virtual void KovoRespawned()
	{
		enabled = true;
	}
}
