/*
 * Shows one achievement in a scroll row: its picture, localized title and description, and a
 * progress bar.
 */
using UnityEngine;

public class AchievementEntry : ScrollEntry
{
	[SerializeField]
	private UILabel title;
	[SerializeField]
	private UILabel description;
	[SerializeField]
	private UISlider progress;
	[SerializeField]
	private UITexture image;

	public void Initialize(Cheevo pCheevo)
	{
		// Copying the material first keeps the new texture off any other widget that shares the
		// same material.
		image.material = new Material(image.material);
		Material mat = image.material;
		mat.mainTexture = pCheevo.picture;

		LocalizedFontSet.Process(title);
		title.text = pCheevo.title;

		LocalizedFontSet.Process(description);
		description.text = pCheevo.description;
		progress.sliderValue = pCheevo.isProfileUnlocked ? 1.0f : pCheevo.percent;
	}
}
