/*
 * Label that bounces on each redraw: Activate sets the text and starts a TimeTrigger, whose
 * callback Effect scales and tints the label along a bell curve of the trigger's progress.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class HUDLabelAnimated<TagType> : HUDLabel<TagType>
{
    protected const float BOUNCETIME = 0.2f;
    const float EULERS_NUMBER = 2.718281828f;

    [SerializeField]
    protected Color startColor = Color.white;
    [SerializeField]
    protected Color endColor = Color.white;
    [SerializeField]
    protected float startScale = 1f;
    [SerializeField]
    protected float endScale = 1f;

    protected TimeTrigger timeTrigger;
    protected Vector3 defaultScale;

    protected override void Awake()
    {
        // Captured once, so each bounce scales from the original size rather than compounding.
        defaultScale = transform.localScale;
        timeTrigger = gameObject.AddComponent<TimeTrigger>();
        timeTrigger.enabled = false;
        timeTrigger.duration = BOUNCETIME;
        timeTrigger.timeUpdated = Effect;
        base.Awake();
    }

    protected override void Activate(float pValue, bool pForced = false)
    {
        if (pForced || Time.realtimeSinceStartup - MIN_FORMAT_DELAY > lastFormatTime)
        {
            lastFormatTime = Time.realtimeSinceStartup;
            label.text = formatter(pValue);
            timeTrigger.OnStart();
        }
    }

    protected virtual float ParametricValue()
    {
        float x = timeTrigger.progress;
        // Gives e^(-(x-0.5)²/0.4): x = 0.5 yields 1, the full end values, while x = 0 or 1 yields
        // about 0.54, so the curve starts and ends roughly halfway toward the end values.
        float exponent = -Mathf.Pow(x - 0.5f, 2f) / 0.4f;
        return Mathf.Pow(EULERS_NUMBER, exponent);
    }

    protected virtual void Effect(float pTimeElapsed)
    {
        float parametric = ParametricValue();
        transform.localScale = defaultScale * Mathf.Lerp(startScale, endScale, parametric);
        label.color = Color.Lerp(startColor, endColor, parametric);
    }
}
