/*
 * Drives a UISlider from a shared float with no throttle, starting from maxValue.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class HUDSlider<TagType> : HUDElement<float, TagType>
{
    private UISlider slider;
    [SerializeField]
    private float maxValue = 1f;

    protected override void Awake()
    {
        slider = GetComponent<UISlider>();
        // Set before base.Awake so the shared value begins at maxValue instead of 0.
        lastValue = maxValue;
        base.Awake();
    }

    protected override void Activate(float pValue, bool pForce = false)
    {
        slider.sliderValue = pValue;
    }
}
