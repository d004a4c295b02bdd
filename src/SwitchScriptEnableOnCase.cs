using UnityEngine;
using System.Collections.Generic;

///<summary>
///Only enables a script when the indexed int is specified.
///</summary>
public class SwitchScriptEnableOnCase : MonoBehaviour
{
    [SerializeField]
    int mState;

    [SerializeField]
    List<MonoBehaviour> scripts = new List<MonoBehaviour>();

    public int state{   get{ return mState; } }

    void Awake()
    {
        OnCase(mState);
    }

    /// <summary>
    /// Only the script whose list index equals the value is enabled; an out-of-range value disables
    /// all of them.
    /// </summary>
    void OnCase(int pValue)
    {
        //Enable if the state of this is the same as the corresponding script's index
        mState = pValue;
        for(int i = 0; i < scripts.Count; ++i)
            scripts[i].enabled = i == mState;
    }
}
