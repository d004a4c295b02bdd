/*
 * While enabled, plays the required Animation on OnAnimate; the name "default" plays its default
 * clip.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimateOnAnimate : MonoBehaviour {
	void OnAnimate(string pName) {
		if (enabled) {
			if (pName == "default")
				animation.Play();
			else
				animation.Play(pName);
		}
	}
}
