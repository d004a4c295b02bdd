/*
 * Handles the character's death and respawn. It records the death type, notifies every
 * KovoBehaviour under the object, and passes control to an optional standalone ragdoll. The static
 * poisonPill flag is true from Die until Respawn. While this component is enabled, it advances
 * KovoJump itself and moves the body vertically by the resulting velocity.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Kovo/Ragdoll")]
[RequireComponent(typeof(KovoJump))]
public class KovoRagdoll : MonoBehaviour {
    
    public static bool poisonPill { get; private set; }

    KovoBehaviour[] kovoBehaviours;
    KovoJump kovoJump;
    DamageType lastDeath;
    KovoRagdoll_Standalone standalone;
    void Awake () {
        kovoBehaviours = GetComponentsInChildren<KovoBehaviour>();
        kovoJump = KovoFinder.instance.kovoJump;
        standalone = GetComponent<KovoRagdoll_Standalone>();
        // The component starts disabled, so its FixedUpdate runs only once it is enabled again.
        enabled = false;
        CheevoManager.ResetEnduranceCount();
        Playtomic.Log.Play();
    }
    
    public void Die(DamageType inType, DamageSubType inSubType) {
        lastDeath = inType;
        poisonPill = true;
        Debug.Log("Died");
        KovoFinder.instance.kovoFeedbackManager.PlayDeathFX(inSubType);
        // The velocity is read before any KovoDied handler runs, so the ragdoll receives the
        // body's velocity at the moment of death.
        var velocity = rigidbody.velocity;
        
        ForEachBehaviour(b => { b.KovoDied(); });
        if(standalone != null) {
            standalone.Die(inSubType, velocity);
        }
        
        ScoreScreen.Display();
    }
    
    public void Respawn() {
        // The death tip appears only when a death precedes this respawn.
        if( poisonPill ) {
            DeathtipDialog.Display( lastDeath );
        }
        
        poisonPill = false;
        Debug.Log("Respawned");
        // The course is rebuilt first: KovoChunkFinder's respawn takes the new first chunk.
        KovoFinder.instance.endlessHandler.Prespawn();
        ForEachBehaviour(b => { b.KovoRespawned(); });
        
        if(standalone != null) {
            standalone.Respawn();
        }
        
        CheevoManager.ResetEnduranceCount();
        Playtomic.Log.Play();
    }

    void FixedUpdate () {
        kovoJump.FixedUpdate();
        // This applies the jump velocity as a vertical step. For example, a velocity of 5 with a
        // 0.02 s step moves the body up 0.1.
        transform.Translate(0.0f, kovoJump.velocity * Time.deltaTime, 0.0f);
    }
    private void ForEachBehaviour(System.Action<KovoBehaviour> inAction) {
        for(int i=0; i < kovoBehaviours.Length; i++) {
            inAction(kovoBehaviours[i]);
        }
    }
}
