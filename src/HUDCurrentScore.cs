/*
 * Animated label showing its shared value through Localizer.FormatScore.
 */
using UnityEngine;

public class HUDCurrentScore : HUDLabelAnimated<HUDCurrentScore>
{
	protected override void Awake()
	{
		formatter = Localizer.FormatScore;
		base.Awake();
	}
}
