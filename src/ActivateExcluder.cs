/*
 * Marker component with no members; it adds nothing beyond its presence.
 */
using UnityEngine;

public class ActivateExcluder : MonoBehaviour {
}
