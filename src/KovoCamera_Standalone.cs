/*
 * Drives the desktop camera. Each fixed step it decays the shake, blends between a behind view and
 * an angled free view, and eases the field of view toward a target set by speed, rushing and
 * braking. Update only latches a Tab press into bButtonChange. FixedUpdate acts on the press once
 * any blend has finished and then clears it, so a press that falls between fixed steps is not
 * lost. The chosen mode is stored in the player profile, and a flip of the jump component restarts
 * the blend toward the current mode.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Kovo/Camera (Standalone)")]
public class KovoCamera_Standalone : KovoCamera
{
    const float CHANGE_TIME = 0.5f;
    const float NORMAL_FOV = 82;
    const float FOV_VELOCITY_UP = 15f;
    const float FOV_VELOCITY_DOWN = 25f;
    const float FOV_BONUS_SPEED_LOW = 55f;
    const float FOV_BONUS_SPEED_HIGH = 85f;
    const float FOV_BONUS_RUSH = 5f;
    const float FOV_BONUS_BRAKE = -2.5f;
    const float FOV_MIN = 52.5f;
    const float FOV_MAX = 90;
    const float DISPLACEMENT_FACTOR_HIGH = 1.0f;
    const float DISPLACEMENT_FACTOR_LOW = 0.7916667f;

    float targetFOV = 0;
    Vector3 changeStartPos;
    Quaternion changeStartRot;
    float currentChangeTime = 0f;
    KovoRush kovoRush;
    bool isChanging = false;
    bool isBehind = false;
    /// <summary>
    /// Shrinks the camera offset as the field of view widens, from 1.0 at 52.5 degrees down to
    /// about 0.79 at 90 degrees.
    /// </summary>
    float displacementMultiplier = DISPLACEMENT_FACTOR_HIGH;
    bool wasFlipped;
    bool bButtonChange;

    public override void KovoDied()
    {
        base.KovoDied();

        targetFOV = NORMAL_FOV;
    }

    public override void KovoRespawned()
    {
        base.KovoRespawned();

        targetFOV = NORMAL_FOV;
    }

    /// <summary>
    /// The field of view moves toward the target at 15 degrees per second going up and 25 going
    /// down, clamped so it never overshoots. For example, at 60 degrees with a target of 70 and a
    /// 0.02 second step, it becomes 60.3.
    /// </summary>
    public void UpdateFOV()
    {
        if (mainCamera.fieldOfView != targetFOV)
        {
            float FOVShift;

            if (mainCamera.fieldOfView < targetFOV)
            {
                FOVShift = FOV_VELOCITY_UP * Time.deltaTime;
                mainCamera.fieldOfView = Mathf.Min(targetFOV, mainCamera.fieldOfView + FOVShift);
            }
            else
            {
                FOVShift = FOV_VELOCITY_DOWN * Time.deltaTime;
                mainCamera.fieldOfView = Mathf.Max(targetFOV, mainCamera.fieldOfView - FOVShift);
            }

            float FOVPercent = Mathf.InverseLerp(FOV_MIN, FOV_MAX, mainCamera.fieldOfView);
            // At 71.25 degrees the field of view is halfway between FOV_MIN and FOV_MAX, which
            // gives a multiplier of about 0.896.
            displacementMultiplier = Mathf.Lerp(DISPLACEMENT_FACTOR_HIGH, DISPLACEMENT_FACTOR_LOW, FOVPercent);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        kovoRush = KovoFinder.instance.kovoRush;

        // Reuses the respawn path to parent the camera to this object and set the FOV target
        // before the mode is chosen.
        KovoRespawned();

        // A true camAngled value selects the free view. Snapping sets the timer past CHANGE_TIME,
        // so the first fixed step lands on the target pose without blending.
        SnapMode(!(Profile.current.camAngled));
    }

    void Update()
    {
        CheckInputs(true);
    }

    void FixedUpdate()
    {
        UpdateShake();

        if (kovoJump.isFlipped != wasFlipped)
        {
            wasFlipped = kovoJump.isFlipped;
            // Restarting the blend to the same mode glides the camera to the mirrored behind
            // offset instead of jumping.
            SetMode(isBehind);
        }

        if (isChanging)
        {
            currentChangeTime += Time.deltaTime;

            float percent;
            if (currentChangeTime < CHANGE_TIME)
            {
                percent = currentChangeTime / CHANGE_TIME;
            }
            else
            {
                percent = 1f;
                isChanging = false;
            }

            // Blends from the pose captured when the change began toward the live target, which
            // keeps moving with the shake and the player's position.
            mainCamera.transform.localPosition = Vector3.Lerp(changeStartPos, GetCurrentPos(), percent);
            mainCamera.transform.localRotation = Quaternion.Slerp(changeStartRot, GetCurrentRot(), percent);
        }
        else  // !isChanging
        {
            mainCamera.transform.localPosition = GetCurrentPos();
            mainCamera.transform.localRotation = GetCurrentRot();

            if (bButtonChange)
            {
                // The current mode is saved before toggling, so camAngled ends up true exactly
                // when the new mode is the free view, matching Awake's reading of it.
                Profile.current.camAngled = isBehind;
                SetMode(!isBehind);
            }
        }

        // For example, a velocityPercent of 0.5 gives 70 degrees, plus 5 while rushing and minus
        // 2.5 while braking.
        targetFOV = Mathf.Lerp(FOV_BONUS_SPEED_LOW, FOV_BONUS_SPEED_HIGH, kovoRush.velocityPercent);

        if (kovoRush.isRushing)
        {
            targetFOV += FOV_BONUS_RUSH;
        }

        if (kovoRush.isBraking)
        {
            targetFOV += FOV_BONUS_BRAKE;
        }

        UpdateFOV();

        // Passing false clears the latched press once this step has had its chance to use it.
        CheckInputs(false);
    }

    protected override Vector3 GetCurrentPos()
    {
        Vector3 currentPos = isBehind ? GetBehindPos() : GetFreePos();

        currentPos += shakePos;

        return currentPos;
    }

    protected override Quaternion GetCurrentRot()
    {
        Quaternion currentRot;

        // First-person mode overrides only the free view; the behind view keeps its tilt.
        if (firstPersonMode && !isBehind)
        {
            currentRot = Quaternion.identity;
        }
        else
        {
            currentRot = isBehind ? BEHIND_ROT : FREE_ROT;
        }

        if (upsideDownMode)
        {
            currentRot *= Quaternion.Euler(Vector3.forward * 180);
        }

        return currentRot * shakeQuat;
    }

    Vector3 GetBehindPos()
    {
        Vector3 pos = BEHIND_POS;
        float xChange = transform.position.x;

        // The x offset comes from the player's world x, negated unless flipped. At world x 2, the
        // camera sits at local x −2 when not flipped.
        pos.x = (kovoJump.isFlipped) ? xChange : -xChange;
        pos.z *= displacementMultiplier;

        return pos;
    }

    Vector3 GetFreePos()
    {
        if (firstPersonMode)
        {
            return Vector3.up * 1.2f + Vector3.forward * 0.3f;
        }

        return FREE_POS * displacementMultiplier;
    }

    void SetMode(bool inBehind)
    {
        isBehind = inBehind;
        isChanging = true;
        currentChangeTime = 0f;
        changeStartPos = mainCamera.transform.localPosition;
        changeStartRot = mainCamera.transform.localRotation;
    }

    void SnapMode(bool inBehind)
    {
        SetMode(inBehind);
        currentChangeTime = CHANGE_TIME * 1.2f;
    }

    void CheckInputs(bool inAllowSet)
    {
        // Once set, the flag stays true across frames while setting is allowed; only a call with
        // false clears it.
        bButtonChange = inAllowSet && (bButtonChange || Input.GetKeyDown(KeyCode.Tab));
    }
}
