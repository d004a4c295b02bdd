/*
 * Drives every child Flasher from one place, flipping a blink phase every 0.025 seconds while
 * flashing is on and passing both flags down.
 */
using UnityEngine;

[AddComponentMenu ("JALDANIX/Misc/Flasher Root")]
public class FlasherRoot : MonoBehaviour {
	private const float BLINK_ON_TIME = 0.025f;
	private const float BLINK_OFF_TIME = 0.025f;
	
	public bool bBlinkOn { get; protected set; }
	public bool bFlashing { get; protected set; }

	private float currentBlinkTime;
	private Flasher[] flashers;
	
	public void StartFlashing() {
		Flash(true, false);
	}
	
	public void StopFlashing() {
		// The phase stays on, so non-persistent flashers remain visible while persistent ones
		// follow the false main flag.
		Flash(false, true);		
	}

	public void HideAll() {
		Flash(false, false);
	}
	
	public void ShowAll() {
		StopFlashing();
	}
	
	void Awake() {
		flashers = GetComponentsInChildren<Flasher>();
	}
	
	void Update() {
		if(bFlashing) {
			currentBlinkTime += Time.deltaTime;
			if(currentBlinkTime > (bBlinkOn ? BLINK_ON_TIME : BLINK_OFF_TIME)) {
				// Flash resets the timer, so each interval flips the phase once.
				Flash(bFlashing, !bBlinkOn);
			}
		}
	}
	
	void Flash(bool inMain, bool inCurrent) {
		currentBlinkTime = 0.0f;
		for(int i = 0; i < flashers.Length; i++) {
			flashers[i].Flash(inMain, inCurrent);
		}
		bBlinkOn = inCurrent;
		bFlashing = inMain;
	}
}
