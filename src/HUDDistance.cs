/*
 * Unanimated label showing its shared value through Localizer.FormatUnits.
 */
using UnityEngine;

public class HUDDistance : HUDLabel<HUDDistance>
{
    protected override void Awake()
    {
        formatter = Localizer.FormatUnits;
        base.Awake();
    }
}
