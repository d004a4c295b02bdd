/*
 * Sets the player's rigidbody velocity each physics step from the jump component's vertical
 * velocity and the rush component's forward speed, then resolves contact with geometry on layer
 * mask 8192. A sphere cast along the motion lifts the player over a wall met near its top edge (or
 * under it near its bottom edge when flipped) and otherwise deals 1000 wall damage. A line cast
 * from the previous to the current feet position then nudges the player toward any surface it
 * crossed.
 */
using UnityEngine;

/// <summary>
/// Movement for the main player: Kovo.
/// Movement is arguably the centrepoint of all gameplay, so this is a very important class.
/// </summary>
[AddComponentMenu("JALDANIX/Kovo/Movement")]
[RequireComponent(typeof(Rigidbody), typeof(KovoRush), typeof(KovoJump))]
public class KovoMovement : KovoBehaviour {
    private KovoRush kovoRush;
    private KovoJump kovoJump;
    private Vector3 totalVelocity = Vector3.zero;
    private Vector3 lastFeetPos = Vector3.zero;

    public override void KovoDied() {
        base.KovoDied();
        rigidbody.velocity = Vector3.zero;
    }

    public override void KovoRespawned() {
        base.KovoRespawned();
        transform.position = Vector3.up * 2f + Vector3.forward * 2f;
        // Resetting this keeps the next line cast from spanning the distance between the death
        // spot and the respawn point.
        lastFeetPos = GetFeetPos();
    }

    void Awake() {
        kovoRush = KovoFinder.instance.kovoRush;
        kovoJump = KovoFinder.instance.kovoJump;
        KovoRespawned();
    }

    void FixedUpdate() {
        // velocity comes from xmovement + xbullet + xcountursurface|gravityisclearlygodsgift
        totalVelocity.x = 0;
        totalVelocity.y = kovoJump.velocity;
        totalVelocity.z = kovoRush.actualSpeed;
        rigidbody.velocity = totalVelocity;

        // add epsilon to fit kovo more naturally
        RaycastHit hit;
        Vector3 displaced = collider.bounds.center;
        // Cast length is the step distance, at least 0.2, plus 0.1; speed 30 over a 0.02 step
        // covers 0.6, giving 0.7.
        if(Physics.SphereCast(displaced, 0.4f, totalVelocity.normalized, out hit,
                              Mathf.Max(0.2f, totalVelocity.magnitude * Time.deltaTime) + 0.1f,
                              8192)) {
            // Only faces whose normal is not mostly along y or x are treated as walls, so floors,
            // ceilings and side faces are ignored.
            if(Mathf.Abs(hit.normal.y) < 0.9f && Mathf.Abs(hit.normal.x) < 0.9f) {
                displaced = collider.bounds.center;
                Collider wall = hit.collider;
                if(kovoJump.isFlipped) {
                    if(displaced.y < wall.bounds.min.y + 0.9174312f) {
                        displaced.y = wall.bounds.min.y - 0.2f;
                    } else {
                        KovoFinder.instance.kovoHealth.TakeDamage(1000, DamageType.Wall, DamageSubType.Impact);
                    }
                } else {
                    if(displaced.y > wall.bounds.max.y - 0.9174312f) {
                        displaced.y = wall.bounds.max.y + 0.2f;
                    } else {
                        KovoFinder.instance.kovoHealth.TakeDamage(1000, DamageType.Wall, DamageSubType.Impact);
                    }
                }
                // The position moves with the centre, keeping the collider's offset from it.
                transform.position = displaced - (collider.bounds.center - transform.position);
            }
        }
        if(enabled) {
            Vector3 feetPos = GetFeetPos();
            if(Physics.Linecast(lastFeetPos, feetPos, out hit, 8192)) {
                Vector3 difference = Vector3.zero;
                if(kovoJump.isFlipped) {
                    difference.y = feetPos.y - hit.collider.bounds.min.y;
                } else {
                    difference.y = hit.collider.bounds.max.y - feetPos.y;
                }
                // Only 5% of the gap is applied per step so the player eases onto the surface; a
                // 0.4 gap moves it 0.02.
                transform.position += difference * 0.05f;
            }
            lastFeetPos = GetFeetPos();
        }
    }

    Vector3 GetFeetPos() {
        return transform.position;
    }
}
