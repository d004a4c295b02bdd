/*
 * Switches the pulsing remove button on or off as a whole, together with its widget and collider,
 * and turns itself off again when PulseScale calls OnPeriod.
 */
using UnityEngine;

[RequireComponent(typeof(PulseColor))]
public class QuestLogEntryRemoveButton : PulseScale
{

    public void Enable(bool pValue)
    {
        enabled = pValue;
        GetComponentInChildren<UIWidget>().enabled = pValue;
        GetComponentInChildren<Collider>().enabled = pValue;
        // The inherited timer is reset on every call, whether enabling or disabling.
        timeElapsed = 0f;
    }

    protected override void OnPeriod()
    {
        enabled = false;
    }
}
