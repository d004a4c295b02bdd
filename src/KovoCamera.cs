/*
 * Base for Kovo's camera. It takes the scene's main camera, puts it at a behind-the-player offset
 * in Awake, and provides a screen shake that subclasses add to their position and rotation. Shake
 * sets a peak intensity and restarts a short timer; UpdateShake must be called each step to decay
 * it and refresh shakeQuat and shakePos. On death the camera is unparented at its current local
 * offset, and on respawn it is reparented and put back at that offset.
 */
using UnityEngine;
using System;

/// <summary>
/// Base class for Kovo's camera
/// </summary>
[RequireComponent(typeof(KovoJump))]
[RequireComponent(typeof(KovoRush))]
public abstract class KovoCamera : KovoBehaviour
{
    /// <summary>
    /// These are static, so every camera instance shares them; subclasses read them when choosing
    /// position and rotation.
    /// </summary>
    public static bool firstPersonMode = false;
    public static bool upsideDownMode;

    protected const float SHAKE_INTENSITY_MULTIPLIER_HIGH = 0.175f;
    protected const float SHAKE_INTENSITY_MULTIPLIER_LOW = 0.07f;
    protected const float SHAKE_TIME = 0.2f;
    protected readonly Vector3 BEHIND_POS = new Vector3(0, 1.8f, -2.5f);
    protected readonly Vector3 FREE_POS = new Vector3(1.85f, 1.8f, -3);
    protected readonly Quaternion FREE_ROT = Quaternion.Euler(new Vector3(14, 350, 0));
    protected readonly Quaternion BEHIND_ROT = Quaternion.Euler(new Vector3(15, 0, 0));

    protected float currentShakeTime = 0;
    protected float peakShakeIntensity = 0;
    protected float shakeIntensity = 0;

    protected Quaternion shakeQuat = Quaternion.identity;
    protected Vector3 shakePos = Vector3.zero;

    protected Camera mainCamera;
    protected KovoJump kovoJump;

    Vector3 lastDeathOffset;

    public virtual void Shake(float inIntensity)
    {
        // The intensity multiplier grows with speed, so a hit of 1 gives 0.07 at the lowest speed
        // and 0.175 at the highest.
        float intensity = inIntensity * Mathf.Lerp(SHAKE_INTENSITY_MULTIPLIER_LOW, SHAKE_INTENSITY_MULTIPLIER_HIGH, KovoFinder.instance.kovoRush.velocityPercent);

        // If a shake is still running, the new peak is the larger of the new and current
        // intensity, so a weak hit cannot cut a strong shake short. The result is scaled by the
        // profile's camShake value clamped to 0–1, so a value of 0 turns shaking off.
        peakShakeIntensity = (currentShakeTime > 0 ? Mathf.Max(intensity, shakeIntensity) : intensity) * Mathf.Clamp01(Profile.current.camShake);
        currentShakeTime = SHAKE_TIME;
    }

    public virtual void UpdateShake()
    {
        currentShakeTime -= Time.deltaTime;

        if (currentShakeTime > 0)
        {
            // The sine eases the fade: at the start the time ratio is 1 and intensity is the peak,
            // and it falls towards zero as the timer nears zero.
            shakeIntensity = Mathf.Lerp(0, peakShakeIntensity, Mathf.Sin((Mathf.PI * 0.5f) * (currentShakeTime / SHAKE_TIME)));

            // The tilt aims forward at a point 10 units ahead, shifted by up to the intensity in x
            // and y, which gives a small random rotation.
            shakeQuat = Quaternion.FromToRotation(Vector3.forward,
                new Vector3(UnityEngine.Random.Range(-shakeIntensity, shakeIntensity),
                    UnityEngine.Random.Range(-shakeIntensity, shakeIntensity),
                    10)
            );

            shakePos = Vector3.zero;
            // Each axis takes the sine of a random value within ±intensity scaled by a quarter
            // turn, so small intensities give offsets of up to about 1.57 times the intensity.
            shakePos.x = Mathf.Sin(UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * (Mathf.PI * 0.5f));
            shakePos.y = Mathf.Sin(UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * (Mathf.PI * 0.5f));
            shakePos.z = Mathf.Sin(UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * (Mathf.PI * 0.5f));
        }
        else
        {
            shakeQuat = Quaternion.identity;
            shakePos = Vector3.zero;
        }
    }

    protected virtual void Awake()
    {
        mainCamera = Camera.main;

        mainCamera.transform.localPosition = GetCurrentPos();
        mainCamera.transform.localRotation = GetCurrentRot();

        kovoJump = GetComponent<KovoJump>();
    }

    protected virtual Vector3 GetCurrentPos()
    {
        return BEHIND_POS;
    }

    protected virtual Quaternion GetCurrentRot()
    {
        return BEHIND_ROT;
    }

    public override void KovoDied()
    {
        base.KovoDied();

        // The local offset is saved before unparenting, because afterwards localPosition would be
        // in world space.
        lastDeathOffset = mainCamera.transform.localPosition;
        mainCamera.transform.parent = null;
    }

    public override void KovoRespawned()
    {
        base.KovoRespawned();

        mainCamera.transform.parent = transform;
        mainCamera.transform.localPosition = lastDeathOffset;
        // Clearing the timer ends any shake in progress, so the respawned camera starts steady.
        currentShakeTime = 0f;
    }
}
