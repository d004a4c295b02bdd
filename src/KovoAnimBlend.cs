/*
 * Drives the character's Animation component from gameplay state, polled each physics step. Awake
 * caches the collaborating components through KovoFinder and looks up each clip's AnimationState,
 * and Start stacks the upper-body clips on higher layers, limited to the spine so they blend over
 * the legs. FixedUpdate compares timestamps and flags from the rush, jump, lane, collision, health
 * and quest components with values it last recorded, and cross-fades the matching clip when one
 * changes. The speed-tier field and the boolean flags carry state between steps, so blends start
 * once and end once rather than restarting every step.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("JALDANIX/Kovo/Anim Blend")]
[RequireComponent(typeof(KovoRush))]
[RequireComponent(typeof(KovoJump))]
[RequireComponent(typeof(KovoLane))]
[RequireComponent(typeof(KovoHealth))]
[RequireComponent(typeof(KovoCollision))]
[RequireComponent(typeof(Animation))]
public class KovoAnimBlend : KovoBehaviour {
    /// <summary>
    /// Tiers of the looping run clip; the BRAKE values mark a tier that was lowered by braking and
    /// is restored when braking ends.
    /// </summary>
    private enum kovoSpeed {
        SLOW, MEDIUM, FAST, BRAKESLOW, BRAKEMEDIUM, BRAKEFAST
    }
    
    /// <summary>
    /// alphaOffset is the alphaTime threshold for the alpha blend; the three speeds are both tier
    /// boundaries and the velocity at which each run clip plays at normal speed; mBustLength is the
    /// minimum bust duration in seconds.
    /// </summary>
    private float alphaOffset = 0.75f,
        mSpeedSlow = 15f,
        mSpeedMedium = 20f,
        mSpeedFast = 25f,
        mBustLength = 0.5f;
    
    /// <summary>
    /// Maps each state to its name, because CrossFade, Stop and IsPlaying take clip names.
    /// </summary>
    Dictionary<AnimationState, string> nameMap;
    
    AnimationState	alphaState,
                    brakeState,
                    bustState,
                    getHitState,
                    jumpDownForceState,
                    jumpLandState,
                    jumpPreLandState,
                    jumpUpState,
                    jumpUpForceState,
                    runFastState,
                    runSlowState,
                    runMediumState,
                    supermanState,
                    switchLeftState,
                    switchRightState,
                    victoryState,
                    deathState,
                    currentRunAnim;
    
    bool    isSpace,
            bCanLand,
            bDamaged,
            bRushing,
            bAlpha;
    
    /// <summary>
    /// Last seen values of the other components' event timestamps; a differing timestamp means a
    /// new event since the previous step.
    /// </summary>
    float   lastFailValue,
            lastBustValue,
            lastJumpValue,
            lastWinValue;
            
    Transform bustSpine;
    
    kovoSpeed currentKovoSpeed;
    
    KovoRush kovoRushScript;
    KovoJump kovoJumpScript;
    KovoLane kovoLaneScript;
    KovoHealth kovoHealthScript;
    KovoCollision kovoCollisionScript;
    QuestHandler questHandlerScript;
    
    #region MonoBehaviour Lifecycle Management
    void Awake() {
        // KovoFinder.instance throws InvalidOperationException if no Player-tagged object can be
        // found, so these components must be reachable at Awake.
        kovoRushScript = KovoFinder.instance.kovoRush;
        kovoJumpScript = KovoFinder.instance.kovoJump;
        kovoLaneScript = KovoFinder.instance.kovoLane;
        kovoHealthScript = KovoFinder.instance.kovoHealth;
        kovoCollisionScript = KovoFinder.instance.kovoCollision;
        questHandlerScript = KovoFinder.instance.questHandler;
    
        alphaState = base.animation["Kovo_AlphaSpeed"];
        brakeState = base.animation["Kovo_Brake"];
        bustState = base.animation["Kovo_BustPose"];
        getHitState = base.animation["Kovo_GetHit"];
        jumpDownForceState = base.animation["Kovo_Jump_Down_Force"];
        jumpLandState = base.animation["Kovo_Jump_Land"];
        jumpPreLandState = base.animation["Kovo_Jump_PreLand"];
        jumpUpState = base.animation["Kovo_Jump_Up"];
        jumpUpForceState = base.animation["Kovo_Jump_Up_Force"];
        runFastState = base.animation["Kovo_Run_Fast"];
        runSlowState = base.animation["Kovo_Run_Slow"];
        runMediumState = base.animation["Kovo_Run_Medium"];
        switchLeftState = base.animation["Kovo_SwitchLaneLeft"];
        switchRightState = base.animation["Kovo_SwitchLaneRight"];
        victoryState = base.animation["Kovo_VictoryBothFists"];
        deathState = base.animation["Kovo_Death"];
        
        nameMap = new Dictionary<AnimationState, string>(25);
        foreach(AnimationState state in base.animation) {
            nameMap.Add(state, state.name);
        }
        
        // Starts at the slow run to match the default SLOW value of currentKovoSpeed.
        currentRunAnim = runSlowState;
    }
    
    void Start() {
        // Cache spine1 in bustSpine
        bustSpine = transform.Find("KovoRig_0630_Final:Kovo_Control/KovoRig_0630_Final:root/KovoRig_0630_Final:pelvis/KovoRig_0630_Final:spine1");
        
        // Higher layers override lower ones, so victory beats jumps, lane switches, alpha, damage,
        // bust, brake and jump poses in that order; the run clips stay on layer 0.
        EnableAndSetLayer(victoryState, 100);
        
        EnableAndSetLayer(jumpUpForceState, 90);
        EnableAndSetLayer(jumpDownForceState, 90);
        
        EnableAndSetLayer(switchLeftState, 80);
        EnableAndSetLayer(switchRightState, 80);
        
        EnableAndSetLayer(alphaState, 50);
        EnableAndSetLayer(getHitState, 40); // This lets damage override the bust blend
        EnableAndSetLayer(bustState, 30);
        
        EnableAndSetLayer(brakeState, 10);
        
        EnableAndSetLayer(jumpUpState, 8);
        EnableAndSetLayer(jumpPreLandState, 8);
        EnableAndSetLayer(jumpLandState, 8);
        
        // Add mixing transforms
        victoryState.AddMixingTransform(bustSpine);
        // A mixing transform limits a clip to spine1 and its children, so these upper-body clips
        // play over the running legs.
        switchLeftState.AddMixingTransform(bustSpine);
        switchRightState.AddMixingTransform(bustSpine);
        alphaState.AddMixingTransform(bustSpine);
        getHitState.AddMixingTransform(bustSpine);
        bustState.AddMixingTransform(bustSpine);
        brakeState.AddMixingTransform(bustSpine);
        
        // Check for space
        string[] spaceLevels = {"SubChunks_Space", "SubChunks_Space_SA", "SubChunks_Transition", "SubChunks_Transition_SA"};
        // The loop stops at the first matching level name, leaving isSpace true.
        for(int i = 0; i < spaceLevels.Length && !isSpace; i++) {
            isSpace = Application.loadedLevelName == spaceLevels[i];
        }
    }
    #endregion
    
    // Convenience method to combine the blendmode/enablement/layering procedure
    private void EnableAndSetLayer(AnimationState inAnim, int inLayer) {
        // Blend mode, enabled and layer are set together so each clip blends over the run clip
        // from Start onward.
        inAnim.blendMode = AnimationBlendMode.Blend;
        inAnim.enabled = true;
        inAnim.layer = inLayer;
    }
    
    #region Animation Blending Trigger Methods
    void FixedUpdate () {
        // Scales the current run clip's playback before any tier change below.
        SetRunSpeed();
        
        // Execute while grounded
        if(kovoJumpScript.isGrounded) {
            // What is Kovo's Running Velocity?
            float runV = kovoRushScript.velocity;
            // Ground speed picks the run tier. Example: in SLOW at a velocity of 22, the value is
            // above 20 but not above 25, so the tier becomes MEDIUM. In MEDIUM, a drop to 19
            // returns to SLOW. The BRAKE tiers do nothing here until braking ends.
            switch(currentKovoSpeed) {
                // Change rush animations as needed
                case kovoSpeed.SLOW:
                    if(runV > mSpeedFast) {
                        BlendMovement(kovoSpeed.FAST, runFastState);
                    } else if(runV > mSpeedMedium) {
                        BlendMovement(kovoSpeed.MEDIUM, runMediumState);
                    }
                    break;
                case kovoSpeed.MEDIUM:
                    if(runV < mSpeedMedium) {
                        BlendMovement(kovoSpeed.SLOW, runSlowState);
                    } else if(runV > mSpeedFast) {
                        BlendMovement(kovoSpeed.FAST, runFastState);
                    }
                    break;
                case kovoSpeed.FAST:
                    if(runV < mSpeedFast) {
                        BlendMovement(kovoSpeed.MEDIUM, runMediumState);
                    } else if(runV < mSpeedMedium) {
                        BlendMovement(kovoSpeed.SLOW, runSlowState);
                    }
                    break;
                case kovoSpeed.BRAKESLOW:
                    break;
                case kovoSpeed.BRAKEMEDIUM:
                    break;
                case kovoSpeed.BRAKEFAST:
                    break;
            }
        }
        
        // Execute while in the air
        if(!kovoJumpScript.isGrounded && kovoJumpScript.lastJumpTime != lastJumpValue) {
            // A forced jump clears all run, switch and brake clips and picks an up or down pose.
            // In space levels the up pose is used even when velocity is not positive.
            if(kovoJumpScript.isLastJumpForced) {
                SetLastBustValue();
                SetLastJumpValue();
                StopRunAnims();
                
                float jumpV = kovoJumpScript.velocity;
                if(jumpV > 0 || isSpace) {
                    BlendForceUp();
                } else {
                    BlendForceDown();
                }
            } else {
                SetLastJumpValue();
                BlendJumpUp();
                StopRunAnims();
            }
        }
        
        // which direction transition (and make sure rush gets priority)
        if(kovoRushScript.alphaTime <= 0 && (kovoCollisionScript.lastBustTime != lastBustValue || kovoRushScript.isRushing)) {
            SetLastBustValue();
            if(!bRushing) {
                BlendBust();
                bRushing = true;
            }
        }
        
        // bCanLand is set by every jump blend and by respawn, so the landing blend runs once on
        // the first grounded step afterward.
        if(kovoJumpScript.isGrounded && bCanLand) {
            BlendLand();
        }
        
        if(kovoLaneScript.currentSwitchDir == -1) {
            BlendLeft();
        }

        if(kovoLaneScript.currentSwitchDir == 1) {
            BlendRight();
        }
        
        // is damaged
        if(kovoCollisionScript.lastFailTime != lastFailValue) {
            lastFailValue = kovoCollisionScript.lastFailTime;
            BlendDamage();
            bDamaged = true;
        }
        
        if(!kovoHealthScript.isFlashing && bDamaged) {
            UnBlendDamage();
            bDamaged = false;
        }

        // brake
        if(kovoRushScript.isBraking && !base.animation.IsPlaying(nameMap[brakeState])) {
            BlendBrake();
            switch(currentKovoSpeed) {
                case kovoSpeed.SLOW:
                    break;
                case kovoSpeed.MEDIUM:
                    BlendMovement(kovoSpeed.BRAKEMEDIUM, runSlowState);
                    break;
                case kovoSpeed.FAST:
                    BlendMovement(kovoSpeed.BRAKEFAST, runMediumState);
                    break;
            }
        }

        // Once braking stops while the brake clip is still playing, the tier lowered above is
        // restored and the brake clip is left to finish once.
        if(!kovoRushScript.isBraking && base.animation.IsPlaying(nameMap[brakeState])) {
            UnBlendBrake();
            switch(currentKovoSpeed) {
                case kovoSpeed.BRAKESLOW:
                    break;
                case kovoSpeed.BRAKEMEDIUM:
                    BlendMovement(kovoSpeed.MEDIUM, runMediumState);
                    break;
                case kovoSpeed.BRAKEFAST:
                    BlendMovement(kovoSpeed.FAST, runFastState);
                    break;
            }
        }
        
        // end bust (must be after brake)
        if(base.animation.IsPlaying(nameMap[bustState]) && Time.time > mBustLength + lastBustValue && !kovoRushScript.isRushing && bRushing) {
            UnBlendBust();
        }
        
        // alpha
        if(kovoRushScript.alphaTime > alphaOffset && !bAlpha) {
            BlendAlpha();
            bAlpha = true;
        }
        
        if(kovoRushScript.alphaTime <= alphaOffset && bAlpha) {
            UnBlendAlpha();
            bAlpha = false;
        }
        
        if(questHandlerScript.lastWinTime != lastWinValue) {
            base.animation.CrossFade(nameMap[victoryState], 0.1f);
            lastWinValue = questHandlerScript.lastWinTime;
        }
    }
    
    /// <summary>
    /// Records the new tier and the clip that later run-clip calls resume, after a half-second
    /// fade.
    /// </summary>
    private void BlendMovement(kovoSpeed kSpeed, AnimationState inState) {
        currentKovoSpeed = kSpeed;
        base.animation.CrossFade(nameMap[inState], 0.5f);
        currentRunAnim = inState;
    }
    
    private void StopRunAnims() {
        base.animation.Stop(nameMap[currentRunAnim]);
    }
    
    /// <summary>
    /// Playback speed tracks velocity relative to the tier's reference speed. For example, 18 in
    /// SLOW gives 18 / 15 = 1.2. The BRAKE tiers leave the speed unchanged.
    /// </summary>
    private void SetRunSpeed() {
        float runV = kovoRushScript.velocity;
        switch(currentKovoSpeed) {
            case kovoSpeed.SLOW:
                currentRunAnim.speed = runV / mSpeedSlow;
                break;
            case kovoSpeed.MEDIUM:
                currentRunAnim.speed = runV / mSpeedMedium;
                break;
            case kovoSpeed.FAST:
                currentRunAnim.speed = runV / mSpeedFast;
                break;
        }
    }
    
    private void BlendLeft() {
        // With Once, the switch pose plays through and stops instead of looping.
        switchLeftState.wrapMode = WrapMode.Once;
        base.animation.CrossFade(nameMap[switchLeftState], 0.05f);
    }
    
    private void BlendRight() {
        switchRightState.wrapMode = WrapMode.Once;
        base.animation.CrossFade(nameMap[switchRightState], 0.05f);
    }
    
    private void SetLastBustValue() {
        lastBustValue = kovoCollisionScript.lastBustTime;
    }
    
    private void SetLastJumpValue() {
        lastJumpValue = kovoJumpScript.lastJumpTime;
    }
    
    private void BlendJumpUp() {
        base.animation.CrossFade(nameMap[jumpUpState], 0.15f);
        // The pre-landing pose is queued to follow the take-off clip, and it holds until BlendLand
        // runs.
        base.animation.CrossFadeQueued(nameMap[jumpPreLandState], 0.25f);
        bCanLand = true;
    }
    
    private void BlendLand() {
        base.animation.Stop(nameMap[jumpDownForceState]);
        base.animation.CrossFade(nameMap[jumpLandState], 0.1f);
        // After the landing clip, the current run clip is queued so running resumes without
        // another call.
        base.animation.CrossFadeQueued(nameMap[currentRunAnim]);
        bCanLand = false;
    }
    
    private void BlendForceUp() {
        StopAllAnims();
        base.animation.CrossFade(nameMap[jumpUpForceState], 0.2f);
        base.animation.CrossFadeQueued(nameMap[jumpPreLandState], 0.25f);
        bCanLand = true;
    }
    
    private void BlendForceDown() {
        StopAllAnims();
        base.animation.CrossFade(nameMap[jumpDownForceState], 0.2f);
        base.animation.CrossFadeQueued(nameMap[jumpPreLandState], 0.25f);
        bCanLand = true;
    }
    
    private void BlendDamage() {
        getHitState.wrapMode = WrapMode.Loop;
        base.animation.CrossFade(nameMap[getHitState], 0.15f);
    }
    
    private void UnBlendDamage() {
        // Switching to Once and rewinding to 0.05 s lets the hit clip play out a final time and
        // stop. Meanwhile, the run clip fades back in underneath it on its own layer.
        getHitState.wrapMode = WrapMode.Once;
        getHitState.time = 0.05f;
        base.animation.CrossFade(nameMap[currentRunAnim], 0.2f);
    }
    #endregion
    
    #region KovoBehaviour Overrides
    public override void KovoDied() {
        StopAllAnims();
        // The death's fail time is recorded here so FixedUpdate does not treat it as new damage.
        lastFailValue = kovoCollisionScript.lastFailTime;
        base.animation.Play(nameMap[deathState]);
        base.KovoDied();
    }
    
    public override void KovoRespawned() {
        // Respawn starts in the pre-landing pose and arms the landing blend for the first grounded
        // step.
        base.animation.Play(nameMap[jumpPreLandState]);
        bCanLand = true;
        base.KovoRespawned();
    }
    #endregion
    
    #region Unorganized
    private void StopAllAnims() {
        base.animation.Stop( nameMap[runSlowState] );
        base.animation.Stop( nameMap[runMediumState] );
        base.animation.Stop( nameMap[runFastState] );
        base.animation.Stop( nameMap[switchLeftState] );
        base.animation.Stop( nameMap[switchRightState] );
        base.animation.Stop( nameMap[brakeState] );
    
        // The alpha clip survives while its blend is active, so the blend-out in FixedUpdate still
        // has a clip to end.
        if(!bAlpha) {
            base.animation.Stop( nameMap[alphaState] );
        }
    }
    
    private void BlendBrake() {
        brakeState.wrapMode = WrapMode.Loop;
        base.animation.CrossFade( nameMap[brakeState], 0.2f );
    }
    
    private void UnBlendBrake() {
        // Only the wrap mode changes, so the looping brake clip finishes its current cycle and
        // stops.
        brakeState.wrapMode = WrapMode.Once;
    }
    
    private void BlendBust() {
        bustState.wrapMode = WrapMode.Loop;
        base.animation.CrossFade( nameMap[bustState], 0.1f );
    }
    
    private void UnBlendBust() {	
        bustState.wrapMode = WrapMode.Once;
        // Rewinding to a later time at faster tiers shortens the remaining bust clip, which then
        // plays once. The BRAKE tiers keep its current time.
        switch(currentKovoSpeed) {
            case kovoSpeed.SLOW:
                bustState.time = 0.3f;
                break;
            case kovoSpeed.MEDIUM:
                bustState.time = 0.4f;
                break;
            case kovoSpeed.FAST:
                bustState.time = 0.5f;
                break;
        }
        base.animation.CrossFade( nameMap[currentRunAnim], 0.1f );
        bRushing = false;
    }
    
    private void BlendAlpha() {
        alphaState.wrapMode = WrapMode.Loop;
        base.animation.CrossFade( nameMap[alphaState], 0.1f );
    }
    
    private void UnBlendAlpha() {
        alphaState.wrapMode = WrapMode.Once;
        alphaState.time = 0.01f;
        base.animation.CrossFade( nameMap[currentRunAnim], 0.2f );
    }
    
    private void BlendFall() {
        base.animation.CrossFade( nameMap[jumpPreLandState], 0.1f );
    }
    #endregion
}
