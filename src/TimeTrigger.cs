/*
 * Timer that counts real time, so it is unaffected by the time scale, starting from OnStart. Each
 * frame it passes the elapsed time to timeUpdated. Once the elapsed time exceeds duration, it
 * disables itself and calls timeTriggered once.
 */
using UnityEngine;

public class TimeTrigger : IgnoreTimeScale
{
    public delegate void OnTimeTriggeredFunc();

    public delegate void OnTimeUpdateFunc(float pTime);

    public float duration;

    protected float mTimeElapsed;

    public float progress
    {
        // Clamped to 0..1; for example, 1.5 s elapsed of a 3 s duration gives 0.5.
        get { return Mathf.Clamp01(timeElapsed / duration); }
    }

    public float timeElapsed
    {
        get { return mTimeElapsed; }
    }

    public OnTimeTriggeredFunc timeTriggered;
    public OnTimeUpdateFunc timeUpdated;

    public void OnStart()
    {
        mTimeElapsed = 0f;

        enabled = true;
    }

    private void Update()
    {
        mTimeElapsed += UpdateRealTimeDelta();

        if (timeUpdated != null)
        {
            timeUpdated(mTimeElapsed);
        }

        if (mTimeElapsed > duration)
        {
            enabled = false;
            OnTimeTriggered();
        }
    }
    
    protected virtual void OnTimeTriggered()
    {
        if (timeTriggered != null)
        {
            timeTriggered();
        }
    }
}
