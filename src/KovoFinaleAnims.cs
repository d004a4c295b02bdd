/*
 * Plays one of four scripted clips chosen by an integer index from 0 to 3. Other index values do
 * nothing. The jump case also plays an optional sound, and the lane switches queue a fast run clip
 * to follow.
 */
using UnityEngine;

public class KovoFinaleAnims : MonoBehaviour {

	[SerializeField]
	private AudioSource jumpSound;

	/// <summary>
	/// The index picks the clip in this order: 0 is the jump, 1 is superman, 2 is switch left, 3 is
	/// switch right.
	/// </summary>
	private void OnActivate(int iAnim) {
		if(iAnim == 0) {
			OnPlayJump();
		}
		else if(iAnim == 1) {
			OnPlaySuperman();
		}

		// Switch animations
		else if(iAnim == 2) {
			OnPlaySwitchLeft();
		}
		else if(iAnim == 3) {
			OnPlaySwitchRight();
		}
	}

	private void OnPlayJump() {
		animation.CrossFade("Kovo_LastBust_redo", 0.3f);
		if(jumpSound != null) {
			jumpSound.Play();
		}
	}

	private void OnPlaySuperman() {
		animation.CrossFade("Kovo_Superman", 0.3f);
	}

	private void OnPlaySwitchLeft() {
		animation.Play("Kovo_SwitchLaneLeft");
		animation.CrossFadeQueued("Kovo_Run_Fast_old", 0.5f);
	}

	private void OnPlaySwitchRight() {
		animation.Play("Kovo_SwitchLaneRight");
		animation.CrossFadeQueued("Kovo_Run_Fast_old", 0.5f);
	}
}
