/*
 * Base for components that put saved state back. ResetRecursively calls ResetObject on every T
 * found on this object and its active descendants, the object itself included.
 */
using UnityEngine;

public abstract class Resetter : MonoBehaviour
{
	protected abstract void ResetObject();

	protected void ResetRecursively<T>() where T : Resetter
	{
		T[] resetters = GetComponentsInChildren<T>();

		for (int resetter = 0; resetter < resetters.Length; ++resetter)
		{
			resetters[resetter].ResetObject();
		}
	}
}
