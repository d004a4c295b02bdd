/*
 * Animated label formatting its shared count with Localizer.FormatScore.
 */
using UnityEngine;

public class HUDQuestsCompleted : HUDLabelAnimated<HUDQuestsCompleted>
{
	protected override void Awake()
	{
		formatter = Localizer.FormatScore;
		base.Awake();
	}
}
