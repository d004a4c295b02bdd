using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script stores a reference to several common scripts that you would need to keep a reference to.
/// It's intended to reduce the number of required references in each script such as camera or character
/// and also provided on-demand singleton functionality for general scripts that you expect only to have
/// one of (again, such as character or camera).
/// 
/// 
/// If you want to add new references to this script, simply create the instance variable and then a public
/// property to perform the lazy-initialization. Then throw it on the Kovo GameObject.
/// </summary>
[AddComponentMenu("JALDANIX/Kovo/Finder")]
public class KovoFinder : MonoBehaviour {
    
    #region Singleton Functionality
    /// <summary>
    /// Backing field for both accessors. Cleared in OnDestroy so a later lookup searches the scene
    /// again rather than returning a destroyed component.
    /// </summary>
    private static KovoFinder _instance;
    private bool isInitialized = false;
    
    public static KovoFinder instance {
        get {
            // Goes through safeInstance so the first access can locate and initialize the finder
            // lazily. Throws instead of returning null when no object tagged "Player" exists.
            if(safeInstance == null)
                throw new System.InvalidOperationException("Could not locate KovoFinder at this time.");
            return safeInstance;
        }
        // Only assigns the field; it neither initializes the component nor checks for an existing
        // instance.
        set { _instance = value; }
    }
    
    public static KovoFinder safeInstance {
        get {
            // Make sure we've initialized
            if(_instance == null) {
                // Looks the finder up by the "Player" tag, so the character object must carry that
                // tag or this returns null.
                GameObject go = GameObject.FindGameObjectWithTag("Player");
                if(go != null) {
                    // Reuses a KovoFinder already on the player and only adds one when none
                    // exists. Init is guarded, so a later Awake on the same component does nothing
                    // more.
                    _instance = go.GetComponent<KovoFinder>() ?? go.AddComponent<KovoFinder>();
                    _instance.Init();
                }
            }
            
            return _instance;
        }
    }
    #endregion
    
    /// <summary>
    /// Cache of components found on this GameObject, keyed by their exact requested type. Only
    /// non-null results are stored, so a failed lookup is retried on the next call.
    /// </summary>
    Dictionary<System.Type, Component> componentMap = new Dictionary<System.Type, Component>(20);
    
    #region Property Instance Variables
    public GameObject kovo { get; private set; }
    
    /// <summary>
    /// Returns the Endless Handler
    /// </summary>
    public EndlessHandler endlessHandler { get { return ComponentLookup<EndlessHandler>(); } }
    
    /// <summary>
    /// Returns the Kovo Animation Triggered FX component
    /// </summary>
    public KovoAnimationTriggeredFX kovoAnimationTriggeredFX { get { return ComponentLookup<KovoAnimationTriggeredFX>(); } }
    
    /// <summary>
    /// Returns the Kovo Collision Script
    /// </summary>
    public KovoCollision kovoCollision { get { return ComponentLookup<KovoCollision>(); } }
    
    /// <summary>
    /// Returns the Kovo Feedback Manager
    /// </summary>
    public KovoFeedbackManager kovoFeedbackManager { get { return ComponentLookup<KovoFeedbackManager>(); } }
    
    /// <summary>
    /// Returns the Kovo Health
    /// </summary>
    public KovoHealth kovoHealth { get { return ComponentLookup<KovoHealth>(); } }
    
    /// <summary>
    /// Returns the Kovo Jump Script
    /// </summary>
    public KovoJump kovoJump { get { return ComponentLookup<KovoJump>(); } }
    
    /// <summary>
    /// Returns the Kovo Lane Script
    /// </summary>
    public KovoLane kovoLane { get { return ComponentLookup<KovoLane>(); } }
    
    /// <summary>
    /// Returns the Kovo Ragdoll
    /// </summary>
    public KovoRagdoll kovoRagdoll { get { return ComponentLookup<KovoRagdoll>(); } }
    
    /// <summary>
    /// Returns the Kovo Movement Script
    /// </summary>
    public KovoRush kovoRush { get { return ComponentLookup<KovoRush>(); } }
    
    /// <summary>
    /// Returns the Kovo Score Script
    /// </summary>
    public KovoScore kovoScore { get { return ComponentLookup<KovoScore>(); } }
    
    /// <summary>
    /// Returns the Particle Root
    /// </summary>
    public ParticleRoot particleRoot { get { return ComponentLookup<ParticleRoot>(); } }
    
    /// <summary>
    /// Returns the Quest Handler Script
    /// </summary>
    public QuestHandler questHandler { get { return ComponentLookup<QuestHandler>(); } }
    
    /// <summary>
    /// Returns the Kovo Distance Milestones script
    /// </summary>
    public KovoDistanceMilestones kovoDistanceMilestones { get { return ComponentLookup<KovoDistanceMilestones>(); } }
    
    /// <summary>
    /// Returns the Kovo Chunk Finder
    /// </summary>
    public KovoChunkFinder kovoChunkFinder { get { return ComponentLookup<KovoChunkFinder>(); } }
    #endregion
    
    #region Lifecycle Management
    void OnDestroy() {
        if(_instance == this) {
            // Only the registered instance clears the static, so destroying some other KovoFinder
            // leaves the live reference in place.
            instance = null;
        }
    }
    
    void Awake() {
        Init();
    }
    
    private void Init() {
        if(!isInitialized) {
            // Registers itself before the lookups below, because Get<T> goes through the static
            // instance and would otherwise search again or throw.
            instance = this;
            isInitialized = true;
            kovo = gameObject;
            
            // Call the getters for everything we need
            Get<EndlessHandler>();
            Get<KovoAnimationTriggeredFX>();
            Get<KovoCollision>();
            Get<KovoFeedbackManager>();
            Get<KovoHealth>();
            Get<KovoJump>();
            Get<KovoLane>();
            Get<KovoRagdoll>();
            Get<KovoRush>();
            Get<KovoScore>();
            Get<ParticleRoot>();
            Get<QuestHandler>();
            Get<KovoDistanceMilestones>();
            Get<KovoChunkFinder>();
        }
    }
    #endregion
    
    #region Component Lookup
    public static T Get<T>() where T : Component {
        // Always resolves against the static instance, not the caller's object, and throws when no
        // finder can be found.
        return instance.ComponentLookup<T>();
    }
    
    private T ComponentLookup<T>() where T : Component {
        System.Type type = typeof(T);
        
        T t;
        Component c;
        if(componentMap.TryGetValue(type, out c)) {
            t = (T)c;
            
        } else {
            // Searches only this GameObject, not its children or parents.
            t = base.GetComponent<T>();

            if(t == null) {
                // In the menu a missing component returns null instead of throwing, so callers
                // there must handle null.
                if(LevelManager.currentLevelType != LevelType.Menu) {
                    throw new MissingReferenceException("KovoFinder couldn't locate " + type);
                }
               
            } else {
               componentMap.Add(type, t);
            }
        }

        return t;
    }
    /*
     * This function is called after pausing, unpausing, and alt-tabbing. We use it
     * to trigger ResetInputAxes so the axes properly reset.
     */
    void OnApplicationFocus (bool b) {
        // Clears held axis and button state when the window gains or loses focus, so input does
        // not stay stuck after alt-tabbing or pausing.
        Input.ResetInputAxes();
    }
    #endregion
}
