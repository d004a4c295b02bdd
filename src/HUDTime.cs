/*
 * Plain label showing its shared value through Localizer.FormatTime.
 */
using UnityEngine;

public class HUDTime : HUDLabel<HUDTime>
{
	protected override void Awake()
	{
		formatter = Localizer.FormatTime;
		base.Awake();
	}
}
