/*
 * Health slider split into segments. Init takes the segment count from the difficulty, lays out
 * and names the first children of the foreground, and hides the rest. Change flashes a glow and
 * calls Set, which spreads the value across the segments and colours them.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Slider split into one fill segment per life step: three on Easy, two on Hard, one on Insane.
/// </summary>
public class HUDHealthBar : UISlider
{
    [SerializeField]
    private Color filledColor;
    [SerializeField]
    private Color fillingColor;
    [SerializeField]
    private UISlicedSprite healthGlow;

    private UISlicedSprite[] meterFill;
    private int count = 1;

    /// <summary>
    /// Starts at float.MinValue so the first Change always counts as a rise and flashes green.
    /// </summary>
    float lastValue = float.MinValue;

    static int GetCount()
    {
        switch (Profile.current.difficulty)
        {
        case Difficulty.Easy: return 3;
        case Difficulty.Hard: return 2;
        case Difficulty.Insane: return 1;
        }
        // Any other difficulty throws, so a new Difficulty value needs a case here.
        throw new System.Exception("Unknown Difficulty");
    }

    static UISlicedSprite CreateMeterData(Transform pTransform, int pIndex, float pOffset)
    {
        // Segments sit side by side, e.g. on Easy with 300 width, indexes 0, 1 and 2 sit at x = 0,
        // 100 and 200.
        pTransform.localPosition = new Vector3(pIndex * pOffset, 0f);
        return pTransform.GetComponent<UISlicedSprite>();
    }

    protected override void Init()
    {
        // Set calls Init on every update, so this guard keeps the layout from being rebuilt.
        if (!mInitDone)
        {
            mInitDone = true;
            if (foreground != null)
            {
                // fullSize is the whole meter; each segment gets fullSize.x / count of it, e.g.
                // 300 wide on Hard gives 150 each.
                if (fullSize == Vector2.zero) fullSize = foreground.localScale;
                count = GetCount();
                float offset = fullSize.x / count;
                meterFill = new UISlicedSprite[count];
                string name = (count == 1) ? "caution" : "Light";

                int i = 0;
                foreach (Transform trans in foreground)
                {
                    // Children past count are hidden; with fewer children than count, the missing
                    // meterFill entries stay null and Set skips them.
                    bool isActive = i < count;
                    trans.gameObject.active = isActive;
                    if (isActive)
                    {
                        meterFill[i] = CreateMeterData(trans, i, offset);
                        meterFill[i].spriteName = name;
                    }
                    ++i;
                }
            }
            else if (mCol != null && fullSize == Vector2.zero)
            {
                fullSize = mCol.size;
            }
            else Debug.LogWarning("UISlider expected to find a foreground object or a box collider to work with", this);
        }
    }

    public void Change(float pValue)
    {
        if (enabled && pValue != lastValue)
        {
            sliderValue = pValue;
            // A rise flashes green, a fall red; a new flash replaces the one still fading.
            StopAllCoroutines();
            if (pValue > lastValue) StartCoroutine(HealthFlash(Color.green));
            else StartCoroutine(HealthFlash(Color.red));
            lastValue = pValue;
            Set(pValue, false);
        }
    }

    IEnumerator HealthFlash(Color flashColor)
    {
        healthGlow.color = flashColor;
        // Alpha drops by deltaTime each frame, so a full-alpha flash fades in about one second.
        while (healthGlow.color.a > 0.0f)
        {
            healthGlow.color = new Color(healthGlow.color.r, healthGlow.color.g, healthGlow.color.b, healthGlow.color.a - Time.deltaTime);
            yield return null;
        }
    }

    protected override void Set(float input, bool force)
    {
        Init();

        // Clamp the input
        float val = Mathf.Clamp01(input);
        if (val < 0.001f) val = 0f;

        // Save the raw value
        rawValue = val;

        // Take steps into account
        if (numberOfSteps > 1) val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);

        // If the stepped value doesn't match the last one, it's time to update
        if (force || mStepValue != val)
        {
            mStepValue = val;

            // Spreads the value over segments, e.g. Hard with val 0.75 gives 1.5: segment 0 gets 1
            // (full) and segment 1 gets 0.5.
            float newValue = val * count;

            for (int meter = 0; meter < count; ++meter)
            {
                float tempValue = Mathf.Clamp01(newValue - meter);

                Vector3 scale = fullSize;
                // A segment's full length is its share of fullSize, so 0.5 of a 300-wide Hard
                // meter's second segment scales to 75.
                if (direction == Direction.Horizontal) scale.x *= tempValue / count;
                else scale.y *= tempValue / count;

                UISlicedSprite currentMeter = meterFill[meter];
                if (foreground != null && currentMeter != null)
                {
                    currentMeter.transform.localScale = scale;
                    // Uses the overall value, so every segment is disabled together once health is
                    // near zero.
                    bool activeValue = val > 0.001f;
                    currentMeter.enabled = activeValue;
                    if (activeValue) currentMeter.MarkAsChanged();
                    // A single segment is always white; otherwise all turn green at full health,
                    // else full segments use filledColor and partial or empty ones fillingColor.
                    currentMeter.color = (count == 1) ? Color.white : (KovoFinder.instance.kovoHealth.current >= KovoFinder.instance.kovoHealth.max) ? Color.green : (tempValue == 1f ? filledColor : fillingColor);
                }

                if (thumb != null)
                {
                    Vector3 pos = thumb.localPosition;
                    // Runs once per segment, so the thumb ends at the last segment's scale.
                    if (direction == Direction.Horizontal) pos.x = scale.x;
                    else pos.y = scale.y;
                    thumb.localPosition = pos;
                }
            }

            // Notify the event listener target
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName) && Application.isPlaying)
            {
                // current is set only while the message is sent, so a receiver can read which
                // slider fired.
                current = this;
                eventReceiver.SendMessage(functionName, mStepValue, SendMessageOptions.DontRequireReceiver);
                current = null;
            }
        }
    }
}
