/*
 * Moves Kovo between three lanes at x -1.5, 0 and 1.5 in response to held left/right input. A
 * switch interpolates x over 0.1 s and commits the lane index only when it completes. Sphere casts
 * toward the target either lift Kovo over a lower obstacle or stall the switch. After each switch
 * a short hold delay gates the next one, so holding a key repeats switches. Left and right swap
 * when gravity is flipped or mirror mode is on.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Kovo/Lane")]
[RequireComponent(typeof(KovoJump))]
public class KovoLane : KovoBehaviour
{
    #region Constants

    private const int MIN_LANE = -1;
    private const int MAX_LANE = 1;
    public const float LANE_WIDTH = 1.5f;
    private const float SWITCH_TIME = .1f;

    #endregion
	#region Static

	public static bool mirrorMode = false;
	public static float holdSwitchDelay = .03f;

	#endregion
    #region Fields

    /// <summary>
    /// Indexed by lane + 1, since lanes run from -1 to 1.
    /// </summary>
    readonly float[] LANE_OFFSETS = { -LANE_WIDTH, 0, LANE_WIDTH };

    private bool bButtonSwitchRight, bButtonSwitchLeft;
    private int currentLane;

    private float currentSwitchTime, currentHoldSwitchDelay;

    KovoFeedbackManager kovoFeedbackManager;
	KovoJump kovoJump;

    #endregion
    #region Properties

    public int currentSwitchDir { get; protected set; }

    #endregion
    #region Public Callbacks

    public override void KovoRespawned()
    {   
        base.KovoRespawned();

        int snapLane = 0;

        // This assumes you spawn within a lane. DON'T spawn in-between two
        if (transform.position.x < -.1f)
            snapLane = -1;
        else if (transform.position.x > .1f)
            snapLane = 1;

        // An x beyond ±0.1 snaps to that side lane; anything else snaps to the centre.
        float snapOffset = LANE_OFFSETS[snapLane+1];

        Vector3 toSnapPosition = transform.position;
        toSnapPosition.x = snapOffset;
        transform.position = toSnapPosition;


        currentLane = snapLane;
        currentSwitchDir = 0;
    }

    #endregion

    #region Private Callbacks

    void Awake()
    {
        kovoJump = GetComponent<KovoJump>();
        kovoFeedbackManager = GetComponent<KovoFeedbackManager>();
        currentSwitchDir = 0;

    }

    void FixedUpdate()
    {
		bButtonSwitchLeft = (JALDANIXInput.canLeft || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow));
		bButtonSwitchRight = (JALDANIXInput.canRight || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow));

        if ((kovoJump.isFlipped && !mirrorMode) || mirrorMode)
        {
            bool swap = bButtonSwitchLeft;
            bButtonSwitchLeft = bButtonSwitchRight;
            bButtonSwitchRight = swap;
        }

        
        
        if (currentSwitchDir != 0)
        {
            currentSwitchTime += Time.deltaTime;

            float lerpVar;

            // Past SWITCH_TIME the switch reaches the new lane.
            if (currentSwitchTime > SWITCH_TIME)
            {
                lerpVar = 1;
            }
            else
            {
                // For example, 0.05 s into a switch from lane 0 to lane 1 gives 0.5, so x = 0.75.
                lerpVar = Mathf.Clamp01(currentSwitchTime / SWITCH_TIME);
            }

            Vector3 toPosition = transform.position;
            toPosition.x = Mathf.Lerp(LANE_OFFSETS[currentLane + 1], LANE_OFFSETS[currentLane + currentSwitchDir + 1], lerpVar);

            // Check for obstacles in our path. If there are any stop the switch

            float deltaX = Mathf.Abs(transform.position.x - toPosition.x);

            // Casts only as far as this step will move, so a blocker beyond that distance does not
            // affect this step.
            Collider blockingCollider = FindBlockingCollider(currentSwitchDir, deltaX);

            if (blockingCollider != null)
            {
                Vector3 ownCenter = collider.bounds.center;

                if (kovoJump.isFlipped)
                {
                    // Flipped mirrors the normal case: a Kovo below the blocker's centre is pushed
                    // 0.2 below its bottom.
                    if (ownCenter.y < blockingCollider.bounds.center.y)
                        toPosition.y = blockingCollider.bounds.min.y - .2f;
                    else
                    {
                        toPosition.x = transform.position.x;
                        currentSwitchTime -= Time.deltaTime;
                    }
                }
                else
                {
                    // Above the blocker's centre, Kovo is lifted 0.2 over its top and keeps moving
                    // sideways. Otherwise x is held and the timer rolled back, so the switch
                    // stalls until the way clears.
                    if (ownCenter.y > blockingCollider.bounds.center.y)
                        toPosition.y = blockingCollider.bounds.max.y + .2f;
                    else
                    {
                        toPosition.x = transform.position.x;
                        currentSwitchTime -= Time.deltaTime;
                    }
                }
            }

            // Translating by the difference places Kovo exactly at the target in world space.
            transform.Translate(toPosition - transform.position, Space.World);

            // Unless an obstacle pushed the timer back, the switch finishes past SWITCH_TIME: the
            // lane is committed and a hold delay starts before a held key can switch again.
            if (currentSwitchTime > SWITCH_TIME)
            {
                currentLane += currentSwitchDir;
                currentSwitchDir = 0;
                currentSwitchTime = 0;
                currentHoldSwitchDelay = holdSwitchDelay;
            }
        }
        else
        {
            if (currentHoldSwitchDelay > 0)
            {
                // Releasing both keys ends the delay at once, so tapping can switch again on the
                // next step; a held key waits holdSwitchDelay first.
                if (bButtonSwitchLeft == false && bButtonSwitchRight == false)
                    currentHoldSwitchDelay = 0;
                else
                    currentHoldSwitchDelay -= Time.deltaTime;
            }
            else
            {
                // Left wins if both keys are held. A switch starts only with a free 0.4 cast and a
                // lane left in that direction, which keeps currentLane + currentSwitchDir within
                // the offsets.
                if (bButtonSwitchLeft)
                {
                    if (currentLane > MIN_LANE && FindBlockingCollider(-1, .4f) == null)
                        currentSwitchDir = -1;
                }
                else if (bButtonSwitchRight)
                {
                    if (currentLane < MAX_LANE && FindBlockingCollider(1, .4f) == null)
                        currentSwitchDir = 1;
                }
                // Runs on every idle step past the delay, with 0 when no switch began.
                kovoFeedbackManager.PlayLaneSwitchFX(currentSwitchDir);
            }
        }
    }

    Collider FindBlockingCollider(int inDirection, float deltaX)
    {
        Vector3 origin = collider.bounds.center;
        Vector3 direction = inDirection == 1 ? Vector3.right : -Vector3.right;

        
        RaycastHit hit;

        // Uses layer mask 8192 and returns the hit's collider, or null.
        if (Physics.SphereCast(origin, .4f, direction, out hit, deltaX, 8192))
            return hit.collider;

        return null;
    }

    #endregion
}
