/*
 * Shows or hides every child renderer on command: persistent flashers follow the main flag, others
 * follow the blink phase, and isInverted flips the result.
 */
using UnityEngine;

[AddComponentMenu ("JALDANIX/Misc/Flasher")]
public class Flasher : MonoBehaviour {
	public bool isInverted;
	public bool isPersistent;
	
	private Renderer[] renderers;

	void Awake() {
		renderers = GetComponentsInChildren<Renderer>();
	}
	
	public void Flash(bool bMain, bool bCurrent) {
		bool on = isPersistent ? bMain : bCurrent;
		if(isInverted)
			on = !on;

		for(int i = 0; i < renderers.Length; i++) {
			renderers[i].enabled = on;
		}	    
	}
}
