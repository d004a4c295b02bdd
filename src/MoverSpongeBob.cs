/*
 * Plays the pop-up sound whenever the base mover swaps its endpoints.
 */
using UnityEngine;

public class MoverSpongeBob : Mover 
{
	[SerializeField] SuperAudioSource popupSound;
	
	protected override void SwapPositions()
	{
		base.SwapPositions();
		popupSound.Play();
	}
	
}
