/*
 * Plays footstep, landing and jump sounds and spawns footstep particles when animation events call
 * it, using a dirt or metal sound set chosen from the current chunk's ID. Start selects the dirt
 * set. After a respawn, the next landing derives the material again from the chunk Kovo is in.
 * PlayLeft and PlayRight do anything only while the jump component reports grounded. The first
 * landing and jump after a respawn make no sound.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("JALDANIX/Kovo/Animation Triggered FX")]
/// <summary>
/// This class handles 3d sounds that are triggered by KovAnimator messages
/// </summary>
public class KovoAnimationTriggeredFX : KovoBehaviour 
{
    // Inspector Fields
    // -------------------------------------------------------------------------------------
    public List<AudioClip> dirtFootstepSounds;
    public List<AudioClip> metalFootstepSounds;

    public AudioClip dirtLandingSound;
    public AudioClip metalLandingSound;

    AudioClip landingSound;
    public AudioClip jumpSound;

    public AudioSource myAudioSource;

    IRandomizer<AudioClip> footstepSoundRandomizer;

    public enum FOOTSTEPMATERIAL
    {
        DIRT,
        METAL
    }

    public Transform KovoLeftFoot;
    public Transform KovoRightFoot;
    KovoFootStep myKovoFootStep;
    KovoJump myKovoJump;

    bool bFirstJump = true;
    bool needToSetFootstepMaterial = true;
    /// <summary>
    /// Starts as METAL so that the DIRT call in Start differs from it and builds the dirt
    /// randomizer. If both started equal, SetFootstepMaterial would skip and
    /// footstepSoundRandomizer would stay null.
    /// </summary>
    FOOTSTEPMATERIAL currentFootstepMaterial = FOOTSTEPMATERIAL.METAL;

    // Unity Methods
    // -------------------------------------------------------------------------------------
    void Start()
    {
        SetFootstepMaterial(FOOTSTEPMATERIAL.DIRT);

        myKovoFootStep = gameObject.GetComponent<KovoFootStep>();
        myKovoJump = gameObject.GetComponent<KovoJump>();
	}

    public override void KovoRespawned()
    {
        needToSetFootstepMaterial = true;
        bFirstJump = true;
    }

    // Public Methods - > called by animations
    // -------------------------------------------------------------------------------------
    void PlayLeft()
    {
        // Animation events fire whether or not Kovo is on the ground, so airborne steps are
        // filtered out here.
        if (myKovoJump.isGrounded)
        {
            myKovoFootStep.FootStep(KovoLeftFoot);
            PlayFootstepSound();
        }
    }

    void PlayRight()
    {
        if (myKovoJump.isGrounded)
        {
            myKovoFootStep.FootStep(KovoRightFoot);
            PlayFootstepSound();
        }
    }

    void PlayFootstepSound()
    {
        // GetNext draws from whichever randomizer SetFootstepMaterial last built.
        myAudioSource.PlayOneShot(footstepSoundRandomizer.GetNext());
    }

    void PlayLandingFX()
    {
        if (needToSetFootstepMaterial)
        {
            // The material is worked out once per life, at the first landing, from the chunk Kovo
            // is in at that moment.
            DetermineFootstepMaterial(KovoFinder.instance.kovoChunkFinder.currentChunk.ID);
            needToSetFootstepMaterial = false;
        }

        // The first landing and jump of a life are silent; a respawn sets the flag back to true.
        if (!bFirstJump)
        {
            myAudioSource.PlayOneShot(landingSound);
            myKovoFootStep.FootStep(transform);
        }

        // Cleared after the first landing, so PlayJumpFX stays silent until one landing has
        // happened.
        bFirstJump = false;
    }

    void PlayDeathFX()
    {
        LightFXManager.Flash(Color.red, 0.05f);
    }

    void PlayJumpFX()
    {
        if (!bFirstJump)
        {
            myAudioSource.PlayOneShot(jumpSound);
        }
    }

    /// <summary>
    /// Does nothing if the material is unchanged, so repeated calls don't rebuild the randomizer.
    /// Otherwise it builds a simple randomizer sized to the chosen clip list and swaps the landing
    /// clip along with it.
    /// </summary>
    public void SetFootstepMaterial(FOOTSTEPMATERIAL newFootstepMaterial)
    {
        if (newFootstepMaterial != currentFootstepMaterial)
        {
            if (newFootstepMaterial == FOOTSTEPMATERIAL.DIRT)
            {
                footstepSoundRandomizer = RandomHelper.Make<AudioClip>(RandomType.Simple, dirtFootstepSounds.Count);
                footstepSoundRandomizer.BuildFrom(dirtFootstepSounds);
                landingSound = dirtLandingSound;
            }
            else if (newFootstepMaterial == FOOTSTEPMATERIAL.METAL)
            {
                footstepSoundRandomizer = RandomHelper.Make<AudioClip>(RandomType.Simple, metalFootstepSounds.Count);
                footstepSoundRandomizer.BuildFrom(metalFootstepSounds);
                landingSound = metalLandingSound;
            }

            currentFootstepMaterial = newFootstepMaterial;
        }
    }

    /// <summary>
    /// Chunk IDs 1000–1999 and 3000–3999 give dirt, and 2000–2999 and 4000–5999 give metal. For
    /// example, 2500 gives metal. IDs outside these ranges only log a message and leave the current
    /// material in place.
    /// </summary>
    public void DetermineFootstepMaterial(int spawnChunkID)
    {
        if (spawnChunkID >= 1000 && spawnChunkID < 2000)
        {
            SetFootstepMaterial(FOOTSTEPMATERIAL.DIRT);
        }
        else if (spawnChunkID >= 2000 && spawnChunkID < 3000)
        {
            SetFootstepMaterial(FOOTSTEPMATERIAL.METAL);
        }
        else if (spawnChunkID >= 3000 && spawnChunkID < 4000)
        {
            SetFootstepMaterial(FOOTSTEPMATERIAL.DIRT);
        }
        else if (spawnChunkID >= 4000 && spawnChunkID < 6000)
        {
            SetFootstepMaterial(FOOTSTEPMATERIAL.METAL);
        }
        else
        {
            Debug.Log("unable to determine footstep material");
        }
    }
}
