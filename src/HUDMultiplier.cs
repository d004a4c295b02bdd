/*
 * Animated label showing its shared value through Localizer.FormatMultiplier.
 */
using UnityEngine;

public class HUDMultiplier : HUDLabelAnimated<HUDMultiplier>
{
    protected override void Awake()
    {
        formatter = Localizer.FormatMultiplier;
        base.Awake();
    }
}
