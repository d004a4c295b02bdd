/*
 * Data-only component with a copy flag and a count, defaulting to eight.
 */
using UnityEngine;

using UnityHack;
using Object=UnityEngine.Object;

[AddComponentMenu("JALDANIX/Misc/Dupes Node")]
public class DuplicationNode : MonoBehaviour {
    public bool isCopy;
    public int count = 8;
}
