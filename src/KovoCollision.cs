/*
 * Routes Kovo's trigger contacts by layer to busts, powerups, ambient sounds and zones, and keeps
 * the list of zones Kovo is inside. Destructible objects always bust. Indestructible ones bust
 * only while the rush has alpha time left, and otherwise count as a failed bust. Zones join the
 * list only when they accept entry, get ZoneStay every physics step, and are all exited and
 * dropped when Kovo dies. Handlers throw ArgumentNullException when the collider lacks the
 * expected component, and the trigger callbacks catch and log it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[AddComponentMenu("JALDANIX/Kovo/Collision")]
[RequireComponent(typeof(KovoHealth))]
[RequireComponent(typeof(KovoRagdoll))]
[RequireComponent(typeof(KovoRush))]
[RequireComponent(typeof(KovoScore))]
[RequireComponent(typeof(QuestHandler))]
public class KovoCollision : KovoBehaviour
{
	#region Unity Callbacks
	
	void Awake()
	{
		kovoHealth = GetComponent<KovoHealth>();
		kovoRagdoll = GetComponent<KovoRagdoll>();
		kovoRush = GetComponent<KovoRush>();
		kovoScore = GetComponent<KovoScore>();
		questHandler = GetComponent<QuestHandler>();
		kovoFeedbackManager = GetComponent<KovoFeedbackManager>();
		kovoCamera = GetComponent<KovoCamera>();

        PlaytomicAnalytics.StartPlaytomic();
        
        IgnoreAmbientSoundsTimer = .06f;
	}

    void FixedUpdate()
    {
        // The ambient-sound grace timer counts down in physics time, so overlaps present at
        // (re)spawn do not start sounds.
        if (IgnoreAmbientSoundsTimer > 0)
			IgnoreAmbientSoundsTimer -= Time.fixedDeltaTime;

        for (int i = 0; i < currentZones.Count; i++)
            currentZones[i].ZoneStay(this);
    }

    void OnTriggerEnter(Collider inCollider)
    {
        try
        {
            // Layers not listed in this switch are ignored.
            switch ( inCollider.gameObject.layer )
            {
                case GlobalConstants.LAYER_DESTRUCT:
                    HandleDestruct( inCollider.GetComponent<BustHandler>() );
                    break;

                case GlobalConstants.LAYER_INDEST:
                    HandleIndest( inCollider.GetComponent<BustHandler>() );
                    break;

                case GlobalConstants.LAYER_POWERUP:
                    HandlePowerup( inCollider.GetComponent<BustHandler>() );
                    break;

                case GlobalConstants.LAYER_AMBIENTSOUND:
                    HandleAmbientSound( inCollider );
                    break;

                case GlobalConstants.LAYER_ZONE:
                    ZoneEnter( inCollider.GetComponent<ZoneHandler>() );
                    break;
            }
        }
        catch ( System.ArgumentNullException error )
        {
            // The handlers' null checks throw this, so a collider on a listed layer that lacks its
            // BustHandler or ZoneHandler is logged and skipped.
            Debug.LogWarning ("OnTriggerEnter() for '" + inCollider.name + "' missing arg:" + error.ParamName, inCollider);
        }
    }

    void OnTriggerExit(Collider inCollider)
    {
        try
        {
            switch (inCollider.gameObject.layer)
            {
                // Leaving a trigger matters only for zones: the zone is told, then removed from
                // the tracked list.
                case GlobalConstants.LAYER_ZONE:
                    ZoneExit(inCollider.GetComponent<ZoneHandler>());
                    break;
            }
        }
        catch (System.ArgumentNullException error)
        {
            Debug.LogWarning("OnTriggerExit() for '" + inCollider.name + "' missing arg:" + error, inCollider);
        }
    }

	#endregion
    #region Public Callbacks
    public override void KovoDied()
    {
        base.KovoDied();

        // Each tracked zone gets ZoneExit before the list is cleared, so no zone keeps receiving
        // ZoneStay after death.
        for ( int i = 0; i < currentZones.Count; i++)
            currentZones[i].ZoneExit(this);
        currentZones.Clear();
    }

    public override void KovoRespawned()
    {   
        // Restarts the 0.06 s grace window so ambient triggers overlapped at the respawn point do
        // not start their sounds.
        IgnoreAmbientSoundsTimer = .06f;
        base.KovoRespawned();
    }
    #endregion
	#region Properties
	public KovoHealth kovoHealth { get; protected set; }
	public KovoRagdoll kovoRagdoll { get; protected set; }
	public KovoRush kovoRush { get; protected set; }
	public KovoScore kovoScore { get; protected set; }
	public QuestHandler questHandler { get; protected set; }
	public KovoFeedbackManager kovoFeedbackManager { get; protected set; }
	public KovoCamera kovoCamera { get; protected set; }
	/// <summary>
	/// Time.time of the latest successful and failed bust, recorded just before the handler is
	/// notified.
	/// </summary>
	public float lastBustTime { get; protected set; }
	public float lastFailTime { get; protected set; }
	#endregion
    #region Private Handlers

    List<ZoneHandler> currentZones = new List<ZoneHandler>(10);

    void HandleAmbientSound(Collider inCollider)
    {
        // While the grace timer is still positive the contact is dropped rather than deferred, so
        // that sound stays off until its trigger is entered again.
        if (IgnoreAmbientSoundsTimer <= 0)
			inCollider.gameObject.GetComponent<SoundEnabler>().EnableSound();
    }

    void HandleDestruct ( BustHandler inHandler )
    {
        if (inHandler == null)
            throw new System.ArgumentNullException("BustHandler");

		BustSucceeded( inHandler );
    }

    void HandleIndest ( BustHandler inHandler )
	{
        if ( inHandler == null )
            throw new System.ArgumentNullException( "BustHandler" );
		
		// Positive alphaTime lets Kovo break objects that would otherwise hurt; such busts also
		// add a RedBusts cheevo point.
		if ( kovoRush.alphaTime > 0 )
		{
			BustSucceeded( inHandler );
			CheevoManager.AddPoints(CheevoType.RedBusts, 1);
		}
		else
			BustFailed( inHandler );
	}

	void HandlePowerup(BustHandler inHandler)
	{
		inHandler.BustSucceeded(this, BustType.Kovo);
	}
	float IgnoreAmbientSoundsTimer;

    void BustSucceeded ( BustHandler inHandler )
    {
        lastBustTime = Time.time;
		inHandler.BustSucceeded( this, BustType.Kovo );
    }

    void BustFailed ( BustHandler inHandler )
    {
        lastFailTime = Time.time;
		inHandler.BustFailed( this, BustType.Kovo );
    }

    void ZoneEnter ( ZoneHandler inHandler )
    {
        if (inHandler == null)
            throw new System.ArgumentNullException("ZoneHandler");

        // A zone that returns false from ZoneEnter is not tracked, so it gets no ZoneStay and no
        // ZoneExit at death.
        if (inHandler.ZoneEnter(this) == true)
            currentZones.Add(inHandler);
    }

    void ZoneExit( ZoneHandler inHandler )
    {
        if (inHandler == null)
            throw new System.ArgumentNullException("ZoneHandler");

        inHandler.ZoneExit( this );
        // ZoneExit is sent even to zones that refused entry; Remove does nothing when the zone is
        // not in the list.
        currentZones.Remove( inHandler );
    }

    #endregion
}
