/*
 * Runs a sequence of timed states set by the DURATION array. OnTimedState(n) calls
 * OnStateChange(n), then uses an added SendMessageOnTime to call OnTimedState(n+1) after
 * DURATION[n] seconds. An index past the end calls OnStateEnd, which sends this component's
 * message and disables it.
 */
using UnityEngine;

public abstract class TimedState : SendMessageToTargets
{
    [SerializeField]
    protected float[] DURATION;

    protected SendMessageOnTime timeScript;

    protected abstract void OnStateChange(int pState = 0);

    public TimedState(float[] pDuration) : base()
    {
        DURATION = pDuration;
    }

    public TimedState() : base()
    {
        
    }

    protected virtual void Awake()
    {
        enabled = false;

        timeScript = gameObject.AddComponent<SendMessageOnTime>();
        timeScript.targetObjects.Add(gameObject);
        timeScript.messageName = "OnTimedState";
        
        timeScript.enabled = false;
    }
    
    public virtual void Activate()
    {
        enabled = true;

        OnTimedState();
    }

    public virtual void OnTimedState(int pState = 0)
    {
        // The end check comes before the enabled check, so a disabled state still finishes when
        // given an index past the end; with 3 durations, OnTimedState(3) ends at once.
        if (pState >= DURATION.Length)
        {
            OnStateEnd();
            return;
        }

        if (!enabled)
        {
            return;
        }

        float iDuration = DURATION[pState];
        OnStateChange(pState);

        pState ++;

        timeScript.timeTrigger = iDuration;
        timeScript.parameter = pState;
        timeScript.OnStart();
    }

    protected virtual void OnStateEnd()
    {
        Send();

        enabled = false;
    }   
}
