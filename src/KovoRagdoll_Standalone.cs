/*
 * Replaces the character with a physics ragdoll on death and removes it on respawn. FixedUpdate
 * records the body's position every physics step. Die moves the body back to that point, hides its
 * renderers, clones the prefab there, copies the bone pose and launches the ragdoll root. Fire
 * deaths start the particle emitters at once; other deaths start them after a delay, and Respawn
 * cancels that delay.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Kovo/Ragdoll Standalone")]
[RequireComponent(typeof(KovoRagdoll))]
[RequireComponent(typeof(KovoRush))]
public class KovoRagdoll_Standalone : MonoBehaviour {
    private GameObject ragdoll;
    [SerializeField]
    private GameObject ragdollPrefab;
    
    private float forceMod = 3.0f;
    private Vector3 lastPosition = Vector3.zero;

    void Awake() {
        if(ragdollPrefab == null) {
            Debug.LogError("Couldn't locate ragdoll", this);
        }
    }
    
    public void Die(DamageSubType inSubType, Vector3 inVelocity) {
        // The body returns to the position from the last physics step before the ragdoll is posed
        // from it.
        transform.position = lastPosition;
        SetMeshRenderers( false );
        CloneRagdoll();
        BlendRagdoll(inVelocity);
        
        if(inSubType == DamageSubType.Fire) {
            SetEmittersActive(true);
        } else {
            SetEmittersActive(false);
            // Non-fire deaths turn the emitters on only after 75 seconds.
            Invoke("FirePoof", 75f);
        }
    }
    
    public void Respawn() {
        SetMeshRenderers( true );
        DestroyRagdoll();
        // Cancels a pending FirePoof so it cannot run after the ragdoll is destroyed.
        CancelInvoke();
    }
    
    private void BlendRagdoll(Vector3 inVelocity) {
        var myRoot = transform.FindChild("KovoRig_0630_Final:Kovo_Control/KovoRig_0630_Final:root");
        var theirRoot = ragdoll.transform.FindChild("KovoRig_0630_Final:Kovo_Control/KovoRig_0630_Final:root");
        // The cloned root is zeroed so the ragdoll lines up with the body's own transform.
        theirRoot.transform.localPosition = Vector3.zero;
        
        ragdoll.transform.position = transform.position;
        ragdoll.transform.rotation = transform.rotation;
        ragdoll.SetActiveRecursively(true);
        ragdoll.audio.clip = KovoFinder.instance.kovoFeedbackManager.deathClip;
        ragdoll.audio.Play();

        MatchChildrenTransform(myRoot, theirRoot);
        // VelocityChange adds the scaled velocity directly, ignoring mass. For example, a velocity
        // of (0, 0, 20) adds 60 along z.
        theirRoot.rigidbody.AddForce(inVelocity * forceMod, ForceMode.VelocityChange);

        foreach(Rigidbody r in theirRoot.GetComponentsInChildren<Rigidbody>()) {
            r.useGravity = true;
        }
    }
    
    /// <summary>
    /// Recurses depth-first, matching children by name. A child with no match in the target is
    /// skipped along with its subtree.
    /// </summary>
    private void MatchChildrenTransform(Transform source, Transform target) {
        if(source.childCount > 0) {
            foreach(Transform t in source) {
                Transform match = target.Find( t.name );
                if(match != null) {
                    MatchChildrenTransform(t, match);
                    match.localPosition = t.localPosition;
                    match.localRotation = t.localRotation;
                }
            }
        }
    }
    
    private void SetMeshRenderers(bool bVisible) {
        foreach(Renderer r in GetComponentsInChildren<Renderer>()) {
            r.enabled = bVisible;
        }
    }
    
    private void DestroyRagdoll() {
        Destroy(ragdoll);
        ragdoll = null;
    }
    
    private void CloneRagdoll() {
        ragdoll = Instantiate(ragdollPrefab, lastPosition, Quaternion.identity) as GameObject;
    }
    
    void FixedUpdate() {
        lastPosition = transform.position;
    }

    private void SetEmittersActive(bool inActive) {
        foreach(ParticleEmitter e in ragdoll.GetComponentsInChildren<ParticleEmitter>()) {
            e.emit = inActive;
        }
    }
    
    private void FirePoof() {
        SetEmittersActive(true);
    }
}
