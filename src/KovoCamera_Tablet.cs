/*
 * Adds nothing to the base camera and keeps the behind pose set in Awake.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Kovo/Camera (Tablet)")]
public class KovoCamera_Tablet : KovoCamera
{
}
