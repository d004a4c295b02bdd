/*
 * Shows a fraction as a two-decimal percentage, 0.5 as 50.00%, and keeps the lock image on for any
 * value below 1.
 */
using UnityEngine;

public class QuestRating : MonoBehaviour {
	[SerializeField] UILabel rating;
	[SerializeField] UIWidget lockImage;
	bool locked = true;

	public void SetValue(float pPercentage) {
		rating.text = string.Format("{0:0.00}%", pPercentage * 100);
		locked = pPercentage < 1;
		lockImage.enabled = locked;
	}
}
