/*
 * Turns the collider back on along with each listed lock's collider.
 */
using UnityEngine;

public class MainMenuColliderToggle : ColliderToggle
{
	[SerializeField] BustAFriendLock[] locks;
	
	void OnColliderEnable()
	{
		ComponentEnable(true);

		for (int i=0; i<locks.Length; i++)
			locks[i].ColliderEnable(true);
	}
}
