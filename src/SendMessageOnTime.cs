/*
 * Sends this component's message to its targets when a timer runs out. Awake adds a TimeTrigger
 * whose callback is Send. OnStart copies timeTrigger into the timer's duration and restarts it,
 * and enabling or disabling this component does the same to the timer.
 */
using UnityEngine;

public class SendMessageOnTime : SendMessageToTargets
{
    public float timeTrigger;

    TimeTrigger timedScript;

    private void Awake()
    {
        timedScript = gameObject.AddComponent<TimeTrigger>();
        timedScript.enabled = enabled;
        timedScript.duration = timeTrigger; 

        timedScript.timeTriggered = Send;
    }

    private void OnEnable()
    {
        timedScript.enabled = true;
    }

    private void OnDisable()
    {
        timedScript.enabled = false;
    }

    public void OnStart()
    {
        timedScript.duration = timeTrigger;
        timedScript.OnStart();
    }
}
