/*
 * Computes the player's forward speed each physics step. A base velocity grows by an acceleration
 * that itself rises slowly, both clamped, and bonus speed, the alpha boost, braking and rushing
 * then scale it into actualSpeed, which KovoMovement reads. Braking drains a one-second meter that
 * refills at half rate once released, and rushing is held or toggled per the profile setting, with
 * Update catching key presses between physics steps. A forward sphere cast then lifts the player
 * over obstacles met near their edge or zeroes velocity and deals wall damage.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rush input handler.
/// Rush for kovo.
/// </summary>
[AddComponentMenu("JALDANIX/Kovo/Rush")]
[RequireComponent(typeof(KovoJump))]
public class KovoRush : KovoBehaviour {
    #region enums

    /// <summary>
    /// Acceleration modes that can be set.
    /// </summary>
    public enum AccelerationMode {
        Slow,
        Default
    }

    #endregion enums

    #region constants

    // some good old values
    private const float JERK = 0.0004f; // how quickly kovo accelerates
    private const float MIN_ACCELERATION = 0.19f; // lower acceleration throttle
    private const float MIN_VELOCITY = 15f; // lower speed
    private const float MIN_VELOCITY_HIGH = 20f;
    private const float MAX_ACCELERATION = 1f; // upper acceleration throttle
    private const float MAX_VELOCITY = 30f; // upper speed
    private const float COLLISION_VEL_FACTOR = 0.92f; // on what multiple does collide reduce speed by
    private const float RUSH_VEL_FACTOR = 1.33f; // on what multiple does rush affect speed by
    private const float BRAKE_VEL_FACTOR = 0.4f; // on what multiple does brake affect speed by
    private const float ALPHA_MAX_FACTOR = 1.5f; // on what multiple does multiple alphas affect speed up to
    private const float ALPHA_MIN_FACTOR = 1f;
    private const float ALPHA_DURATION = 4.2f; // how long does the alpha last for

    // brake - cooldown
    private const float MAX_BRAKE_TIME = 1f; // range is [0,1]
    private const float BRAKE_RECHARGE_RATE = 0.5f; // in points/second

    // totals
    private const float MIN_ACTUAL_SPEED = MIN_VELOCITY * BRAKE_VEL_FACTOR;
    private const float MAX_ACTUAL_SPEED = MAX_VELOCITY * ALPHA_MAX_FACTOR * RUSH_VEL_FACTOR;

    #endregion constants

    #region fields

    /// <summary>
    /// Static, so shared by every instance; Awake copies it from the profile globals.
    /// </summary>
    public static bool isToggleMode; // is rush in toggle mode
    public static bool llamaMode; // llamas

    // local weirdness
    private bool shouldToggle = false; // when should toggle have effect?
    private bool bButtonRush = false; // are we rushing?
    private float alphaFactor = 0;
    private bool bReachedMax;

    /// <summary>
    /// Tracks which objects have added bonus speed so none is counted twice; callers must remove
    /// with the same amount they added.
    /// </summary>
    private List<Object> bonusSpeedSources = new List<Object>(10);

    private KovoJump kovoJump;
    private KovoFeedbackManager kovoFeedbackManager;

    #endregion fields

    #region accessors

    public float acceleration { get; protected set; }
    public float velocity { get; protected set; }
    public float actualSpeed { get; protected set; }
    public float bonusSpeed { get; protected set; }
    public float alphaTime { get; protected set; }
    public bool isBraking { get; protected set; }
    public bool isRushing { get; protected set; }
    public float brakeTime { get; protected set; }
    public float brakePercent { get; protected set; }

    /// <summary>
    /// Maps velocity 15..30 to 0..1; for example 22.5 gives 0.5.
    /// </summary>
    public float velocityPercent { get { return Mathf.InverseLerp(MIN_VELOCITY, MAX_VELOCITY, velocity); } }
    public bool canBrake { get { return brakeTime > 0 && !isBrakeExhausted; } }

    public bool isBrakeExhausted { get; protected set; } // is our brake just empty for the time being?
    public AccelerationMode accelerationMode { get; protected set; } // weather for acceleration

    #endregion accessors

    #region callbacks

    public override void KovoDied() {
        base.KovoDied();

        alphaTime = 0;
        bonusSpeed = 0;
        bonusSpeedSources.Clear();
    }

    public override void KovoRespawned() {
        base.KovoRespawned();

        bButtonRush = false;
        shouldToggle = false;

        alphaTime = 0;
        alphaFactor = 0;

        acceleration = MIN_ACCELERATION;

        // start higher from profile
        int gamePlays = Profile.current.GetGlobalPlayCount();
        // The starting velocity rises with play count: 5 plays give t 0.5 and velocity 17.5, and
        // 10 or more give 20.
        float t = Mathf.Clamp01(gamePlays * 1f / 10);
        velocity = Mathf.Lerp(MIN_VELOCITY, MIN_VELOCITY_HIGH, t);

        accelerationMode = AccelerationMode.Default;

        SetBrake(MAX_BRAKE_TIME);
    }

    #endregion callbacks

    #region interface

    /// <summary>
    /// Each collision keeps 92% of velocity, so 25 becomes 23; in toggle mode while rushing, the
    /// next step flips rush off.
    /// </summary>
    public void CollisionSlowdown() {
        velocity *= COLLISION_VEL_FACTOR;

        if(isToggleMode && isRushing) {
            shouldToggle = true;
        }
    }
    /// <summary>
    /// A first trigger starts the boost at factor 1; triggering again while active awards an
    /// AlphaStack point. Either way the boost restarts at 4.2 seconds.
    /// </summary>
    public void DoAlphaSpeed() {
        if(alphaTime > 0) {
            alphaFactor = Mathf.Min(alphaFactor, ALPHA_MAX_FACTOR);
            CheevoManager.AddPoints(CheevoType.AlphaStack, 1);
        }else{
            alphaFactor = ALPHA_MIN_FACTOR;
        }
        alphaTime = ALPHA_DURATION;
    }
    public void AddBonusSpeed(Object source, float inAmount) {
        if(!bonusSpeedSources.Contains(source)) {
            bonusSpeed += inAmount;
            bonusSpeedSources.Add(source);
        } else {
            Debug.LogWarning("Duplicate bonus speed add", source);
        }
    }
    public void RemoveBonusSpeed(Object source, float inAmount) {
        if(bonusSpeedSources.Remove(source)) {
            bonusSpeed -= inAmount;
        } else {
            Debug.LogWarning("Duplicate bonus speed remove", source);
        }
    }
    public void SetAccelerationMode(AccelerationMode inMode) {
        accelerationMode = inMode;
        Debug.Log("KovoRush.accelerationMode:" + inMode);
    }

    #endregion interface

    #region unity callbacks

    void Awake() {
        kovoJump = GetComponent(typeof(KovoJump)) as KovoJump;
        kovoFeedbackManager = GetComponent(typeof(KovoFeedbackManager)) as KovoFeedbackManager;

        KovoRespawned();

        isToggleMode = Profile.globals.rushToggle;
    }

    void FixedUpdate() {
        float t = 0;
        switch(accelerationMode) {
            case AccelerationMode.Default:
                // Slow mode advances acceleration and velocity at a fifth of the rate.
                t = Time.deltaTime;
                break;
            case AccelerationMode.Slow:
                t = Time.deltaTime * 0.2f;
                break;
        }
        // Acceleration gains 0.0004 per second, so going from 0.19 to 1 takes about 2025 seconds
        // of Default mode.
        acceleration = Mathf.Clamp(acceleration + JERK * t, MIN_ACCELERATION, MAX_ACCELERATION);
        velocity = Mathf.Clamp(velocity + acceleration * t, MIN_VELOCITY, MAX_VELOCITY);
        // Clamp returns MAX_VELOCITY exactly at the cap, so the equality holds; bReachedMax is
        // never cleared here, so this awards once per component.
        if(!bReachedMax && velocity == MAX_VELOCITY) {
            bReachedMax = true;
            CheevoManager.AddPoints(CheevoType.MaxSpeed, 1);
        }

        actualSpeed = velocity + bonusSpeed;
        if(alphaTime > 0) {
            alphaTime -= Time.deltaTime;
            // The factor grows as 1 plus elapsed time squared, never drops below its current value
            // and caps at 1.5; 0.5 seconds in gives 1.25, and the cap is reached after about 0.71
            // seconds.
            alphaFactor = Mathf.Clamp(1 + ((ALPHA_DURATION - alphaTime) * (ALPHA_DURATION - alphaTime)), alphaFactor, ALPHA_MAX_FACTOR);
            actualSpeed *= alphaFactor;
            kovoFeedbackManager.PlayAlphaSpeedFX(alphaTime);
        }

        bool bButtonBrake = Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow);
        if(bButtonBrake) {
            // Braking keeps 40% of speed and drains the meter by one per second; once it hits zero
            // it stays exhausted until the key is released.
            if(canBrake) {
                isBraking = true;
                actualSpeed *= BRAKE_VEL_FACTOR;
                SetBrake(brakeTime - Time.deltaTime);
                isBrakeExhausted = brakeTime <= 0;
                kovoFeedbackManager.DoBrakeFX(brakePercent);
            } else {
                isBraking = false;
            }
        } else {
            isBraking = false;
            isBrakeExhausted = false;
            kovoFeedbackManager.StopBrakeFX();
            // Recharging at 0.5 per second refills an empty meter in two seconds.
            if(brakeTime < MAX_BRAKE_TIME) {
                SetBrake(brakeTime + Time.deltaTime * BRAKE_RECHARGE_RATE);
            }
        }

        if(isToggleMode) {
            if(shouldToggle) {
                bButtonRush = !bButtonRush;
            }
            // In toggle mode braking always cancels a toggled rush.
            if(bButtonBrake) {
                bButtonRush = false;
            }
            shouldToggle = false;
        } else {
            bButtonRush = Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow);
        }
        // llamaMode blocks the rush speed and effects even while the rush flag is set.
        if(bButtonRush && !llamaMode) {
            isRushing = true;
            actualSpeed *= RUSH_VEL_FACTOR;
            kovoFeedbackManager.DoRushFX();
        } else {
            isRushing = false;
            kovoFeedbackManager.StopRushFX();
        }

        // The first pass casts from the current centre; the second casts from where the jump
        // velocity moves it this step, so obstacles met after rising or falling are caught too.
        int passes = 0;
        while(passes < 2 && KovoFinder.instance.kovoHealth.isAlive) {
            Vector3 displacement = passes == 0 ?
                Vector3.zero : kovoJump.down * kovoJump.velocity * Time.deltaTime;
            RaycastHit hit;
            Vector3 point = collider.bounds.center + displacement;
            // The length reaches this step's forward travel plus the collider's half depth.
            float length = velocity * Time.deltaTime + collider.bounds.extents.z;
            // The cast radius is 0.4, the value of BRAKE_VEL_FACTOR.
            if(Physics.SphereCast(point, BRAKE_VEL_FACTOR, Vector3.forward, out hit, length, 8192)) {
                Collider other = hit.collider;
                if(kovoJump.isFlipped) {
                    if(point.y < other.bounds.min.y + 0.9174312f) {
                        point.y = other.bounds.min.y - 0.2f;
                    } else {
                        velocity = 0;
                        (GetComponent(typeof(KovoHealth)) as KovoHealth).TakeDamage(1000f, DamageType.Wall, DamageSubType.Impact);
                    }
                } else {
                    if(point.y > other.bounds.max.y - 0.9174312f) {
                        point.y = other.bounds.max.y + 0.2f;
                    } else {
                        velocity = 0;
                        (GetComponent(typeof(KovoHealth)) as KovoHealth).TakeDamage(1000f, DamageType.Wall, DamageSubType.Impact);
                    }
                }
                transform.position = point;
            }
            passes++;
        }
    }

    void Update() {
        // Update may run several times per physics step, so presses are kept until FixedUpdate
        // clears the flag.
        shouldToggle = shouldToggle ||
            Input.GetKeyDown(KeyCode.W) ||
            Input.GetKeyDown(KeyCode.UpArrow);
    }

    #endregion unity callbacks

    void SetBrake(float inValue) {
        // Keeps the meter in 0..1 and its percentage in step with it.
        brakeTime = Mathf.Clamp(inValue, 0, MAX_BRAKE_TIME);
        brakePercent = brakeTime / MAX_BRAKE_TIME;
    }
}
