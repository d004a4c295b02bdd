/*
 * Brake bar on the HUD; all of its behaviour comes from the generic HUDSlider base.
 */
using UnityEngine;

public class HUDBrakeBar : HUDSlider<HUDBrakeBar>
{
}
