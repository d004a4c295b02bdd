/*
 * Holds Kovo's health and the brief invulnerability that follows a hit or a respawn. Difficulty
 * sets the maximum on Awake and on each respawn. Damage is ignored while flashing or while the
 * rush has alpha time, unless the caller overrides it. A hit that empties health hands off to the
 * ragdoll's death; otherwise it starts a one-second flash, which an Invoke ends and death cancels.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Kovo/Health")]
[RequireComponent(typeof(KovoScore))]
[RequireComponent(typeof(FlasherRoot))]
[RequireComponent(typeof(KovoRagdoll))]
public class KovoHealth : KovoBehaviour
{	
	#region Constants

	const float FLASH_TIME = 1;

	#endregion
	#region Unity Callbacks

    public override void KovoDied()
    {   
        base.KovoDied();
		
		// CancelInvoke drops a pending StopFlashing call so it cannot fire after death.
		CancelInvoke();
		StopFlashing();
    }

    public override void KovoRespawned()
    {   
        base.KovoRespawned();
		
		flasher.ShowAll();
		
		//reconfigure health in case a profile setting has changed
		ConfigureMax();
		
		// Flash and set invulnerable since you've just respawned
		StartFlashing();
		
		Invoke("StopFlashing", FLASH_TIME);
		GameObject.FindGameObjectWithTag("MusicManager").GetComponent<EndlessMusicManager>().ResetCues();
    }

	void Awake()
	{
		kovoScore = GetComponent<KovoScore>();
		kovoRagdoll = GetComponent<KovoRagdoll>();
		flasher = GetComponent<FlasherRoot>();
		kovoFeedbackManager = GetComponent<KovoFeedbackManager>();
		
		ConfigureMax();
	}

    #endregion
    #region Public Properties

    public float current { get; private set; }
    public float max { get; protected set; }
    public float percent { get; private set; }
	public bool isHardcore {get; protected set;}
    public bool isFlashing { get; protected set; }
    public bool isAlive { get { return current > 0; } }

    #endregion
    #region Public Methods

	public float TakeDamage ( float inAmount, DamageType inType, DamageSubType inSubType, bool inIgnoreFlashing = false)
    {
        if ((isFlashing == false && KovoFinder.instance.kovoRush.alphaTime <= 0) || inIgnoreFlashing)

    	{
    		if (isAlive)
    		{
				kovoScore.ResetCombo();
				// Hardcore subtracts 1000 whatever the amount, so with its maximum of 50 any
				// accepted hit kills. Otherwise 30 damage at 100 health leaves 70.
				SetHealth(current - (isHardcore ? 1000 : inAmount));	
			
				if (!isAlive)
				{
					kovoRagdoll.Die(inType, inSubType);
					PlaytomicAnalytics.DeathLog(inType);
					PlaytomicAnalytics.AllStatsThisRunLog();
				}
				else
				{
					PlaytomicAnalytics.TakeDamageLog(inType);
					StartFlashing();
					Invoke("StopFlashing", FLASH_TIME);
					kovoFeedbackManager.PlayHitFX(current);
					// A non-lethal hit zeroes the NoDamage quest objective.
					KovoFinder.instance.questHandler.SetObjectivePoints(Quest.Object.NoDamage, 0);
				}
    		}
    	}
    	// Returns the resulting health, unchanged when the hit was ignored.
    	return current;
	}

	public float HealDamage (float inAmount)
	{
		return SetHealth(current + inAmount);
	}

    #endregion
    #region Private Helpers
	KovoScore kovoScore;
	KovoRagdoll kovoRagdoll;
    float SetHealth(float inHealth)
    {
        current = Mathf.Clamp(inHealth, 0, max);
        // percent is the 0 to 1 fraction of max, so 70 of 100 gives 0.7.
        percent = current / max;
        return current;
    }

	FlasherRoot flasher;
	KovoFeedbackManager kovoFeedbackManager;
	void StartFlashing()
	{
		isFlashing = true;
		flasher.StartFlashing();
	}
	void StopFlashing()
	{
		isFlashing = false;
		flasher.StopFlashing();
	}

    void ConfigureMax()
    {
        switch (Profile.current.difficulty)
        {
            case Difficulty.Insane:
                max = 50;
                isHardcore = true;
                break;
            case Difficulty.Hard:
                max = 100;
                isHardcore = false;
                break;
            default:
                max = 150;
                isHardcore = false;
                break;
        }
		
		// Both Awake and respawn restore full health here.
		SetHealth(max);
    }

	#endregion
}
