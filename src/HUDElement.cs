/*
 * Base for HUD widgets sharing one value per tag type through LinkedWidget's static state: Change
 * filters repeats and calls ChangeStates, ChangeState passes the value to Activate, and Start
 * shows it to late-starting widgets.
 */
using UnityEngine;

public abstract class HUDElement<ValueType, TagType> : LinkedWidget<ValueType, TagType>
{
    /// <summary>
    /// Static per closed generic type, so each tag type keeps its own flag.
    /// </summary>
    static bool forced;

    protected new static ValueType lastValue
    {
        get { return LinkedWidget<ValueType, TagType>.state; }
        set { LinkedWidget<ValueType, TagType>.state = value; }
    }

    public static void Change(ValueType pValue, bool pForced = false)
    {
        if (pValue.Equals(lastValue)) return;

        forced = pForced;
        LinkedWidget<ValueType, TagType>.ChangeStates(pValue);
    }
	
    void Start()
    {
        Activate(lastValue);
    }

    protected override void ChangeState()
    {
        if (enabled) Activate(lastValue, forced);
    }

    protected abstract void Activate(ValueType pValue, bool pForced = false);
}
