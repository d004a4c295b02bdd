using UnityEngine;

///<summary>
///Controls the locks for WorldSelect panels.
///</summary>
public class WorldSelectLocks : ActivateChildrenToggle
{
    [SerializeField]
    DemoVersionLock[] locks;

    /// <summary>
    /// The locks are reapplied on every activation, whether true or false.
    /// </summary>
    public override void Activate(bool pValue)
    {
        base.Activate(pValue);
        for(int i = 0; i < locks.Length; ++i)
            locks[i].Lock();
    }
}
