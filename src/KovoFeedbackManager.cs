/*
 * Gathers Kovo's audio and light feedback behind public calls from other components: bust sounds,
 * rush start and loop, a staged brake sequence, alpha shield blinking, scorb pickups, hits, death
 * clip choice and lane switches. Most light effects go through LightFXManager's flash, steady
 * colour, pulse and reset calls. Brake and rush sounds are tracked by state, so calls repeated
 * every frame start each sound once. Death stops both and hides the shield.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("JALDANIX/Kovo/Feedback Manager")]
public class KovoFeedbackManager : KovoBehaviour
{
    /// <summary>
    /// The brake sequence runs in this order. BRAKESTART plays the start sound. BRAKING waits for a
    /// brake percent below 0.35. BRAKELOW flashes and emits on each call until the percent reaches
    /// zero. BRAKEEXHAUSTED then holds until StopBrakeFX resets the state to BRAKESTART.
    /// </summary>
    enum BrakeFXState
    {
        BRAKESTART,
        BRAKING,
        BRAKELOW,
        BRAKEEXHAUSTED
    }

    // Inspector Fields
    // -------------------------------------------------------------------------------------
    public AudioSource OneShotAudioSource;
    /// <summary>
    /// Frame number of the last bust sound, so at most one bust sound is spawned per frame.
    /// </summary>
    int lastBustClipPlayedAt = 0;


    KovoRush myKovoRush;

    // rushing variables
    public SuperAudioSource rushStartSuperAudioSource;
    public SuperAudioSource rushLoopSuperAudioSource;
    bool bRushSoundHasStarted = false;

    // scorb consumption variables
    public AudioSource scorbAudioSource;

    // death
    public AudioClip impactDeathSound;
    public AudioClip electricityDeathSound;
    public AudioClip fireDeathSound;
    public AudioClip deathClip;

    // brake variables
    public AudioSource brakeStartAudioSource;
    public SuperAudioSource brakeLowSuperAudioSource;
    public SuperAudioSource brakeExhaustedSuperAudioSource;
    public ParticleEmitter brakeSteamParticle;
    public ParticleEmitter brakeSparkParticle;
    BrakeFXState myBrakeState;
    Color brakeLowColor = new Color(1f, 0.4f, 0f, 0.4f);
    Color brakeOutColor = new Color(1f, 0.2f, 0f, 0.8f);

    // lane switching

    public AudioSource laneSwitchAudioSource;
    public List<AudioClip> laneSwitchClips;
    IRandomizer<AudioClip> switchClipRandomizer;
    int lastSwitchDirection = 0;

    // alpha
    public AudioSource kovoHitAudioSource;
    public GameObject bubbleShield;
    float currentBlinkDuration = 0;
    /// <summary>
    /// Seconds of alpha time left at which the shield stops staying on and starts blinking.
    /// </summary>
    float timeBeforeBlinkStart = 1.3f;
    Color alphaColor = new Color(0.5f, 0f, 0f, 0.5f);

    // health
    Color scorbHealthColor = new Color(0f, 0.6f, 0f, 1f);

    // unity methods
    // -------------------------------------------------------------------------------------


    public override void KovoDied()
    {
        StopRushFX();
        StopBrakeFX();

        // SetActiveRecursively switches the shield object and all its children.
        bubbleShield.SetActiveRecursively(false);

        LightFXManager.ResetDefault();
    }

    public override void KovoRespawned()
    {
        bubbleShield.SetActiveRecursively(false);
    }

    public void Awake()
    {
        // The randomizer is made for three clips and filled from laneSwitchClips.
        switchClipRandomizer = RandomHelper.Make<AudioClip>(RandomType.Simple, 3);
        switchClipRandomizer.BuildFrom(laneSwitchClips);

        myKovoRush = KovoFinder.instance.kovoRush;

        bubbleShield.SetActiveRecursively(false);
    }

    // public interface - this is the most obvious way to communicate with this class. Expose several public functions and let your friends play nicely.
    public void PlayBustClip(AudioClip inClip, float minRadius, float doppler)
    {
        // Later calls in the same frame skip the sound but still update the frame marker and pulse
        // the light.
        if (lastBustClipPlayedAt != Time.frameCount)
        {
            GameObject newBustSoundLeftBehind = new GameObject("BustSoundLeftBehind");
            newBustSoundLeftBehind.transform.position = transform.position;

            if (myKovoRush.isRushing)
            {
                // Each bust sound gets its own new object left at Kovo's current position, so the
                // sound stays behind as Kovo moves on. When Kovo is not rushing, the minimum
                // radius is divided by 1.5; for example, 3 becomes 2.
                newBustSoundLeftBehind.gameObject.AddComponent<BustSoundLeftBehind>().PlayClip(inClip, minRadius, doppler);
            }
            else
            {
                newBustSoundLeftBehind.gameObject.AddComponent<BustSoundLeftBehind>().PlayClip(inClip, minRadius / 1.5f, doppler);
            }
        }

        lastBustClipPlayedAt = Time.frameCount;

        LightFXManager.BrightnessPulse();
    }

    /// <summary>
    /// Can be called every frame, because the flag makes the start sound, loop sound and light
    /// pulse happen once per rush.
    /// </summary>
    public void DoRushFX()
    {
        if (!bRushSoundHasStarted)
        {
            rushStartSuperAudioSource.Play();
            rushLoopSuperAudioSource.Play();
            bRushSoundHasStarted = true;

            LightFXManager.BrightnessPulse();
        }
    }

    public void StopRushFX()
    {
        if (bRushSoundHasStarted)
        {
            // Only the loop fades out; the start sound is left to finish on its own.
            rushLoopSuperAudioSource.StartFadeOut();
        }

        bRushSoundHasStarted = false;
    }

    public void DoBrakeFX(float brakePercent)
    {
        if (myBrakeState == BrakeFXState.BRAKESTART)
        {
            brakeStartAudioSource.Play();
            myBrakeState = BrakeFXState.BRAKING;

        }
        else if (myBrakeState == BrakeFXState.BRAKING)
        {
            // For example, a percent of 0.5 stays in BRAKING, while 0.3 moves to BRAKELOW and
            // starts the particles and the low sound.
            if (brakePercent < 0.35)
            {
                DoBrakeParticles();
                brakeLowSuperAudioSource.Play();
                myBrakeState = BrakeFXState.BRAKELOW;
            }
        }
        else if (myBrakeState == BrakeFXState.BRAKELOW)
        {
            DoBrakeParticles();
            // This flash is repeated on every call while the state is BRAKELOW.
            LightFXManager.Flash(brakeLowColor, 2f);

            if (brakePercent <= 0)
            {
                brakeExhaustedSuperAudioSource.Play();
                LightFXManager.NewSteadyColor(brakeOutColor);
                brakeLowSuperAudioSource.StartFadeOut(1.2f);
                myBrakeState = BrakeFXState.BRAKEEXHAUSTED;
            }
        }
    }

    /// <summary>
    /// Does nothing while still in BRAKESTART, so it can be called when no braking happened.
    /// </summary>
    public void StopBrakeFX()
    {
        if (myBrakeState != BrakeFXState.BRAKESTART)
        {
            brakeSteamParticle.emit = false;
            brakeSparkParticle.emit = false;

            myBrakeState = BrakeFXState.BRAKESTART;

            brakeLowSuperAudioSource.StartFadeOut(1.2f);
            LightFXManager.ResetDefault();
        }
    }

    /// <summary>
    /// Above 1.3 seconds the shield stays on with the alpha colour. Between 0.2 and 1.3 seconds it
    /// toggles after each quarter of the remaining time; for example, 1.2 seconds left gives a 0.3
    /// second wait. At 0.2 seconds or less the shield is hidden and the light is reset.
    /// </summary>
    public void PlayAlphaSpeedFX(float alphaTime)
    {
        if (alphaTime > 0.2)
        {
            if (alphaTime > timeBeforeBlinkStart)
            {
                bubbleShield.SetActiveRecursively(true);
                LightFXManager.NewSteadyColor(alphaColor);
            }
            else
            {
                if (currentBlinkDuration <= 0)
                {
                    currentBlinkDuration = alphaTime / 4f;
                    bubbleShield.SetActiveRecursively(!bubbleShield.active);
                    if (bubbleShield.active)
                    {
                        LightFXManager.NewSteadyColor(alphaColor);
                    }
                    else
                    {
                        LightFXManager.ResetDefault();
                    }
                }
                currentBlinkDuration -= Time.deltaTime;
            }
        }
        else
        {
            bubbleShield.SetActiveRecursively(false);
            LightFXManager.ResetDefault();
        }
    }

    void DoBrakeParticles()
    {
        brakeSteamParticle.emit = true;
        brakeSparkParticle.emit = true;
    }

    public void PlayScorbSound()
    {
        // Green when health is below max, blue at full health.
        Color scorbColor = KovoFinder.instance.kovoHealth.current < KovoFinder.instance.kovoHealth.max ? scorbHealthColor : Color.blue;

        // Each pickup made while the sound is still playing raises the pitch by 0.05, so a third
        // quick pickup plays at 1.1. The flash is shown only when the light manager is in its
        // Steady or Regular state, but the pulse always fires.
        if (scorbAudioSource.isPlaying)
        {
            scorbAudioSource.pitch += 0.05f;
            if (LightFXManager.currentState == LightFXManager.LightFXManagerState.Steady || LightFXManager.currentState == LightFXManager.LightFXManagerState.Regular)
            {
                LightFXManager.Flash(scorbColor, 0.8f);
            }
            LightFXManager.BrightnessPulse();
        }
        else
        {
            scorbAudioSource.pitch = 1f;
            LightFXManager.Flash(scorbColor, 0.8f);
        }
        scorbAudioSource.Play();
    }

    public void PlayHitFX(float currentHealth)
    {
        // Maps health 0–100 onto a pitch of 0.5–1.0; for example, 40 health gives 0.7.
        kovoHitAudioSource.pitch = 0.5f * (currentHealth / 100f) + 0.5f;
        kovoHitAudioSource.Play();
        LightFXManager.Flash(Color.red, 0.3f);
    }

    /// <summary>
    /// Only chooses deathClip and plays nothing itself. OuterSpace sets no clip, None uses the
    /// impact sound, and an unknown type logs an error and keeps the previous clip.
    /// </summary>
    public void PlayDeathFX(DamageSubType inSubType)
    {
        switch (inSubType)
        {
            case DamageSubType.Impact:
                deathClip = impactDeathSound;
                break;
            case DamageSubType.Electricity:
                deathClip = electricityDeathSound;
                break;
            case DamageSubType.Fire:
                deathClip = fireDeathSound;
                break;
            case DamageSubType.OuterSpace:
                deathClip = null;
                break;
            case DamageSubType.None:
                deathClip = impactDeathSound;
                break;
            default:
                Debug.LogError("undefined death feedback type");
                break;
        }
    }

    public void PlayLaneSwitchFX(int lane)
    {
        // lastSwitchDirection starts at 0, so a lane value of 0 plays nothing.
        if (lane != lastSwitchDirection)
        {
            laneSwitchAudioSource.clip = switchClipRandomizer.GetNext();
            laneSwitchAudioSource.Play();
        }
    }
}
