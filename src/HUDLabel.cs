/*
 * Text widget for a shared float: subclasses set formatter before base.Awake, and Activate writes
 * the formatted value, throttled by real time.
 */
using UnityEngine;

public class HUDLabel<TagType> : HUDElement<float, TagType>
{
    protected const float MIN_FORMAT_DELAY = 0.05f;

    protected delegate string FormatFunc(float inValue);

    [SerializeField]
    protected UILabel label;
    protected FormatFunc formatter;

    protected float lastFormatTime;

    protected override void Awake()
    {
        if (formatter == null) throw new System.Exception("formatter has not been set!");

        UILabel attachedLabel = GetComponent<UILabel>();
        // An attached UILabel wins; the serialized label is kept only when none is attached.
        if (attachedLabel != null || label == null) label = attachedLabel;

        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // With the last widget of this tag gone, the shared value returns to 0.
        if (mWidgets.Count == 0) state = 0f;
    }

    protected override void Activate(float pValue, bool pForced = false)
    {
        // A value arriving within 0.05 s of the last redraw isn't shown until a later change,
        // unless forced.
        if (pForced || Time.realtimeSinceStartup - MIN_FORMAT_DELAY > lastFormatTime)
        {
            lastFormatTime = Time.realtimeSinceStartup;
            label.text = formatter(pValue);
        }
    }
}
