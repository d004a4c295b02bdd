/*
 * Only logs a deprecation error on Awake; as a plain MonoBehaviour it is never called as a bounty.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Bounties/Dynamite")]
[RequireComponent(typeof(BustHandler))]
public class BountyDynamite : MonoBehaviour
{
	private void Awake()
	{
		Debug.LogError("BountyDynamite is deprecated. Recommend BountyDynamiteLong instead.", this);
	}
}
