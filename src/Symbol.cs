using ZalriVex;
using UnityEngine;

/// <summary>
/// Basic Symbol class, can be randomized and then destroyed,
/// use it to customize gameobjects
/// </summary>
public abstract class Symbol : MonoBehaviour
{
    /// <summary>
    /// Some symbols should be skipped if the object they are
    /// attached to has been disabled during detroy().
    /// </summary>
    [SerializeField] protected bool skipIfDisabled = false;
    
    /// <summary>
    /// Each symbol can be randomized
    /// </summary>
    public abstract void Randomize();

    /// <summary>
    /// Priority is used to perform Symbol actions in a 
    /// predictable order
    /// </summary>
    [SerializeField] protected SymbolPriority priority = SymbolPriority.Default;


    /// <summary>
    /// Acts only when the priority matches the one passed in. With skipIfDisabled set, a disabled
    /// component is also skipped.
    /// </summary>
    public void TryRandomize(SymbolPriority inPriority)
    {
        if(priority == inPriority && (!skipIfDisabled || enabled))
        {
            Randomize();
        }
    }
    
    /// <summary>
    /// Called during Chunk.Destroy()
    /// </summary>
    public virtual void Cleanup() {}
}
