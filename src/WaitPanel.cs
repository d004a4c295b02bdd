/*
 * Generic singleton panel that plays a timed sequence of display states chosen by key. Subclasses
 * register StateData per key in mStates. Activate loads that entry's durations into the TimedState
 * base and shows the linked widgets. OnStateChange(int) maps a step index to the matching
 * DataType, which is broadcast to the LinkedWait widgets. When the sequence ends, the widgets are
 * hidden and the stored end callback runs.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SendMessageToTargets))]
public abstract class WaitPanel<KeyType, DataType, LinkedType, WaitType> : TimedState where KeyType : struct, System.IConvertible
                                                                                      where LinkedType : LinkedWait<DataType, LinkedType>
                                                                                      where WaitType : WaitPanel<KeyType, DataType, LinkedType, WaitType>
{
    public delegate void StateEndDelegate();

    #region Structures
    /// <summary>
    /// Pairs duration[i] with data[i], so both arrays are indexed together; only the data setter
    /// checks that their lengths match.
    /// </summary>
    protected class StateData
    {
        public float[] duration;
        DataType[] mData;

        public StateData(float[] pDuration, params DataType[] pData)
        {
            duration = pDuration;
            mData = pData;
        }

        public DataType[] data
        {
            get { return mData; }
            set
            {
                if(duration.Length != value.Length)
                    throw new System.Exception("Arrays not of same length.");

                mData = value;
            }
        }
    }
    #endregion

    static WaitType mSingleton;
    /// <summary>
    /// Because these statics live in a generic class, each closed WaitPanel type, and so each
    /// subclass, has its own dictionary, path and singleton.
    /// </summary>
    protected static System.Collections.Generic.Dictionary<KeyType, StateData> mStates = new System.Collections.Generic.Dictionary<KeyType, StateData>();

    protected static KeyType path;
    protected static DataType interruptState;

    protected static WaitType singleton
    {
        get
        {
            // Created on first use on a new GameObject named Wait; the setter refuses a second
            // assignment.
            if(mSingleton == null)
            {
                GameObject g = new GameObject("Wait");
                mSingleton = g.AddComponent<WaitType>();
            }
            return mSingleton;
        }
        set
        {
            if(mSingleton == null)
                mSingleton = value;
            else
                throw new System.Exception("Trying to create another instance of a singleton class");
        }
    }

    protected StateEndDelegate StateEnd {get;private set;}

    public virtual void Activate(KeyType pValue, StateEndDelegate pStateEnd)
    {
        // The one-argument Activate keeps the previous StateEnd, so a success or failure sequence
        // activated later still ends with the callback given here.
        StateEnd = pStateEnd;

        Activate(pValue);
    }

    public virtual void Activate(KeyType pValue)
    {
        path = pValue;
        DURATION = mStates[path].duration;
        LinkedWait<DataType, LinkedType>.Activate(true);
        Activate();
    }

    protected override void OnStateEnd()
    {
        LinkedWait<DataType, LinkedType>.Activate(false);
        if(StateEnd != null)   StateEnd();
        base.OnStateEnd();
    }

    public static void Interrupt()
    {
        // Stopping coroutines also halts any request started on the singleton, so its reply
        // callback does not run afterwards.
        singleton.StopAllCoroutines();
        singleton.OnStateChange(interruptState);
        singleton.enabled = false;
    }

    protected override void OnStateChange(int pState)
    {
        OnStateChange(mStates[path].data[pState]);
    }

    protected virtual void OnStateChange(DataType pState)
    {
        LinkedWidget<DataType, LinkedType>.ChangeStates(pState);
    }
}
