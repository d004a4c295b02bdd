/*
 * Detaches its object from its parent when an OnActivate message arrives, leaving it in world
 * space.
 */
using UnityEngine;

public class KovoCameraFinale : MonoBehaviour
{
    private void OnActivate()
    {
        gameObject.transform.parent = null;
    }
}
