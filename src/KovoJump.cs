/*
 * Integrates Kovo's vertical velocity by hand each physics step, with the sign of gravity set by
 * the flipped state, and exposes the result through velocity. Grounding and ceilings come from
 * sphere casts along and against down. Jump input is latched in Update and consumed in
 * FixedUpdate. Gravity flips negate Physics.gravity and rotate Kovo about z over half a second.
 * Moving past a per-level kill height deals lethal damage.
 */
using UnityEngine;

/// <summary>
/// Responsible for Kovo's vertical motion (jumping, flipping).
/// </summary>
[AddComponentMenu("JALDANIX/Kovo/Jump")]
public class KovoJump : KovoBehaviour
{
    #region Constants

	public const float G = 9.81f;
	public const float JUMP_Z = 6;
	/// <summary>
	/// Apex height for launch speed JUMP_Z under G: 6²/(2·9.81) ≈ 1.83.
	/// </summary>
	public const float JUMP_HEIGHT = JUMP_Z*JUMP_Z/(2*G);
	private const float FLIP_TIME = .5f;

    #endregion
    #region Properties

    public bool isFlipped { get; protected set; }
    public bool isFlipping { get; protected set; }
    public float velocity { get; protected set; }
    public float lastJumpTime { get; protected set; }
    public bool isGrounded { get; protected set; }
    public bool isLastJumpForced { get; protected set; }
    /// <summary>
    /// 0 at the start of a flip, and 1 once it finishes or while no flip is running.
    /// </summary>
    public float currentFlipPerc { get { return 1-flipTimeRemaining/FLIP_TIME; } }
    public Vector3 down { get; protected set; }

    #endregion
    #region Public Callbacks

    public override void KovoRespawned()
    {   
        base.KovoRespawned();

        velocity = 0;

        SetGravityFlipped(false);
        flipTimeRemaining = 0;
        bCanJump = false;
    }
    #endregion

    #region Public Methods

    public void Jump()
    {
    	if(!isGrounded) {
			CheevoManager.AddPoints(CheevoType.JumpSaves, 1);
		}
		CheevoManager.AddPoints(CheevoType.Jumps, 1);
		
        ForceJump(JUMP_Z);
        // ForceJump sets the flag to true, so it is cleared here to mark a player jump.
        isLastJumpForced = false;
    }

    public void ForceJump( float upVelocity = 0 )
    {   
        // The velocity sign follows gravity, so a flipped jump moves toward negative y.
        velocity = upVelocity * (isFlipped ? -1 : 1);
        
        // Keeps the next grounded check from cancelling the jump while the casts still touch the
        // floor.
        bJustJumped = true;
        bCanJump = false;
        
        isLastJumpForced = true;
        lastJumpTime = Time.time;
    }

    public float CalcJumpLength(float jerkC, float accel0, float vel0)
    {
        // Full jump airtime: the rise time sqrt(2H/G) equals JUMP_Z/G, so t = 2·6/9.81 ≈ 1.22 s. y
        // is the distance covered in t under constant jerk, initial acceleration and speed.
        float t = Mathf.Sqrt(2 * JUMP_HEIGHT / G) + JUMP_Z / G;
        float y = 1.0f/6.0f * jerkC * Mathf.Pow(t,3) + 0.5f * accel0 * Mathf.Pow(t, 2) + vel0 * t;
		
		return y;
    }
    public void SetGravityFlipped( bool inFlipped )
    {
		if (inFlipped != isFlipped)
		{
			isFlipping = true;
			// Reversing mid-flip only takes the time already spent: with 0.2 s left, the flip back
			// lasts 0.3 s.
			flipTimeRemaining = FLIP_TIME - flipTimeRemaining;
			// Get the angle between our vector to the target and our vector to our orientation
			float deltaAngle = Vector3.Angle(transform.right, inFlipped ? -Vector3.right : Vector3.right);
			flipAngularVelocity = Vector3.zero;
			//Figure out if we need to add or subtract the angle depending on our relative heading
			flipAngularVelocity.z = (inFlipped ? -1 : 1) * deltaAngle / flipTimeRemaining;
            Physics.gravity = -Physics.gravity;
		}
		
        isFlipped = inFlipped;
        down = Vector3.down * (inFlipped ? -1 : 1);
        velocity = 0;

        Debug.Log("Gravity: " + (inFlipped ? "FLIPPED" : "NORMAL"));
    }

    public bool FlipGravity()
    {
		if (LevelManager.mode == GameMode.Survival)
			CheevoManager.AddPoints(CheevoType.AirApples, ++airApples);

        SetGravityFlipped(!isFlipped);
        return isFlipped;
    }

    #endregion
    #region Private Callbacks

    public void FixedUpdate()
    {
        bool grounded = CheckGrounded();

        // Touching ground right after a jump does not count; bJustJumped clears once the casts
        // stop touching.
        isGrounded = grounded && !bJustJumped;

        if (isGrounded == false)
        {
            if ( grounded == false )
                bJustJumped = false;

			if (CheckCeilinged())
			{
				// Let velocity start decreasing if we hit a ceiling
                velocity = isFlipped ? Mathf.Max(velocity, 0) : Mathf.Min(velocity, 0);
			}
			
			// This isn't really right, we're not taking into account how fast we're actually rising/falling due to changes in velocity
            velocity += G * (isFlipped ? 1f : -1f) * Time.deltaTime;
			
			airTime += Time.deltaTime;
			int airSeconds = Mathf.FloorToInt(airTime);
			if (airSeconds > lastAirSeconds)
				CheevoManager.AddPoints(CheevoType.AirTime, airSeconds);
			lastAirSeconds = airSeconds;
		}
        else
        {
            velocity = 0;
			airApples = 0;
			airTime = 0;
        }

        // bCanJump turns on after a grounded step and stays on after walking off a ledge. That is
        // how an airborne Jump, counted as a JumpSave, can happen.
        if ( bCanJump == false )
            bCanJump = isGrounded;
        else if ( bButtonJump == true )
        {
            if (base.enabled == true) 
            {
                Jump();
				PlaytomicAnalytics.JumpLog();
            }
        }

		if (isFlipping)
		{
			// Let us continue to flip comically
			flipTimeRemaining -= Time.deltaTime;
			// The flip rotates at a fixed rate; snapping z to 0 or 180 afterwards removes the
			// error left by the last partial step.
			if (flipTimeRemaining >= 0)
				transform.Rotate(flipAngularVelocity*Time.deltaTime);
			else
		 	{
				Vector3 eulerAngles = transform.eulerAngles;
				eulerAngles.z = isFlipped ? 180 : 0;
				transform.eulerAngles = eulerAngles;
				flipTimeRemaining = 0;
				isFlipping = false;
			}
		}

		// If we're above the kill height when our gravity is flipped, we're dead!
		// Same when we're below the kill height when our gravity is normal
		if (base.enabled && 
				((isFlipped && velocity > 0 && transform.position.y > upperKillHeight) ||
				(!isFlipped && velocity < 0 && transform.position.y < lowerKillHeight)))
		{		
			// Ignores flashing, and 1000 exceeds any maximum health, so crossing the kill height
			// kills.
			KovoFinder.instance.kovoHealth.TakeDamage(1000f, DamageType.Falling, defaultDamageSubtype, true);
		}
		
		// Configure this late in the frame as to not break everything
		CheckInputs(false);
    }

    void Awake()
	{
        down = Vector3.down;
		
		switch (LevelManager.NameToType(Application.loadedLevelName))
			{
		 case LevelType.Mine:
			// Mine raises the lower kill height from about -5.5 to -5.
			lowerKillHeight = -5f;
			defaultDamageSubtype = DamageSubType.OuterSpace;
			break;
		 case LevelType.Engineering:
			defaultDamageSubtype = DamageSubType.Impact;
			break;
		 case LevelType.Orbit:
			defaultDamageSubtype = DamageSubType.OuterSpace;
			break;
		 default:
			break;
		}

    }

    void Update()
    {
        CheckInputs(Time.timeScale > 0);
    }

    #endregion
    #region Private Methods

    void CheckInputs(bool bAllowSet)
    {
        // A press stays latched across frames until FixedUpdate consumes it by passing false. A
        // zero timeScale also clears it.
        bButtonJump = bAllowSet && (bButtonJump || JALDANIXInput.canJump || Input.GetKeyDown(KeyCode.Space));
    }

    bool CheckGrounded()
    {
        return CheckBlocked(down);
    }

    bool CheckCeilinged()
    {
        return CheckBlocked(-down);
    }

    bool CheckBlocked(Vector3 inDirection)
    {
        // Bias check towards the lane switch direction
        Vector3 origin = collider.bounds.center;
		origin += (Vector3.right * KovoFinder.instance.kovoLane.currentSwitchDir * .3f);
		
		
		float radius = .4f;
		
		// try a spherecast in the center
        float distance = Mathf.Abs(velocity*Time.deltaTime) + collider.bounds.extents.y;
		Ray ray = new Ray(origin, inDirection);    
		if (Physics.SphereCast(ray, radius, distance, 8192))
		{
			return true;
		}
		
		// try a spherecast in front
		ray = new Ray(origin + Vector3.forward*KovoFinder.instance.kovoRush.actualSpeed*Time.deltaTime, inDirection);
		// The second cast starts ahead by this step's forward travel, so surfaces about to be
		// reached also count.
		return Physics.SphereCast(ray, radius, distance, 8192);
    }
    #endregion

    #region Private Fields

    private bool bButtonJump, bJustJumped, bCanJump;
    private float flipTimeRemaining;
	private int airApples;
	private float airTime = 0;
	private int lastAirSeconds = 0;
	private Vector3 flipAngularVelocity = Vector3.zero;
	/// <summary>
	/// 6.5 and -3 jump heights, about 11.9 and -5.5.
	/// </summary>
	private float upperKillHeight = JUMP_HEIGHT * 6.5f;
	private float lowerKillHeight = -3f * JUMP_HEIGHT;
	DamageSubType defaultDamageSubtype = DamageSubType.None;
	#endregion
}
