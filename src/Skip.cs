/*
 * Controls the intro sequence. On the first load of a run the intro plays and any key skips it; on
 * every later load it is skipped at once. Skipping jumps the animations and menu music to their
 * loop state, switches the configured renderers and particle emitters, then deactivates the intro
 * objects and opens the friends-scores panel. Start also begins an online login or purchase
 * authentication. If a login or ghost-account response arrives after the intro has ended, which
 * disables this component, the callback runs purchase authentication and the social data fetch
 * itself.
 */
using UnityEngine;
using System.Collections;

public class Skip : MonoBehaviour
{
    [SerializeField]
    private FadingDialog friendsScoresPanel;

    [SerializeField]
    private Animation kovoAnimation;
    [SerializeField]
    private AnimationClip kovoLoopAnimationClip;
    [SerializeField]
    private Animation wubAnimation;
    [SerializeField]
    private AnimationClip wubLoopAnimationClip;

    [SerializeField]
    private SendMessageOnTime wubDelayScript;

    [SerializeField]
    private MenuMusicManager musicManager;

    [SerializeField]
    private RendererToggle[] enabledMeshes;

    [SerializeField]
    private RendererToggle[] disabledMeshes;

    [SerializeField]
    private ParticleEmitterToggle[] disabledParticleEmitters;

    [SerializeField]
    private BustAFriendRequester requester;

    /// <summary>
    /// Static, so it survives scene reloads within one run: the first Start sets it and every later
    /// Start skips immediately.
    /// </summary>
    private static bool hasPlayedBefore;

    private void Awake()
    {
        Screen.showCursor = true;
    }

    private void Start()
    {
        if (Profile.globals.isOnline)
        {
            // A login is attempted when not logged in; Authenticate is called directly only when
            // already logged in with purchases not yet authenticated.
            if (!LoginWidget.state)
            {
                AttemptLogin();
            }
            else if (!PurchaseWidget.state)
            {
                PurchaseWait.Authenticate();
            }
        }

        if (hasPlayedBefore)
        {
            DoSkip();
        }
        else
        {
            hasPlayedBefore = true;
        }
    }

    private void AttemptLogin()
    {
        // FlushLogout runs as its own coroutine, and AttemptLogin carries on without waiting for
        // the logoff request.
        StartCoroutine(FlushLogout());
        // Loads the remembered lazy-login profile when it differs from the loaded one, so the
        // player read below comes from that profile.
        if (!string.IsNullOrEmpty(Profile.globals.lazyLoginProfile) && Profile.globals.lazyLoginProfile != Profile.current.thePlayer.username)
        {
            Profile.LoadProfile(Profile.globals.lazyLoginProfile);
        }

        TGIAPI.PlayerInfo player = Profile.current.thePlayer;
        // Example: lazyLogin on with username "a" and no password logs in; lazyLogin off with a
        // stored password logs in; lazyLogin off and no password makes no attempt.
        bool login = ((Profile.current.lazyLogin && !string.IsNullOrEmpty(player.username)) || 
                      !string.IsNullOrEmpty(player.password));

        if (login)
        {
            AccountWait.Login(player.username, player.password, true, LoginResponse);
        }
    }

    private IEnumerator FlushLogout()
    {
        // A logoff is sent only when a token from an earlier session is stored.
        if (!string.IsNullOrEmpty(Profile.current.thePlayer.lordatixToken))
        {
            Debug.Log("Flushing Old Sessions");
            yield return StartCoroutine(TGIAPI.instance.PostLogoff());
        }
        yield break;
    }

    private void LoginResponse(object pObject)
    {
        TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
        if (response == null)
        {
            return;
        }

        /*
         * If the Skip menu ended while login attempt still in progress
         * Authenticate purchase and fetch social data ourselves
         */
        if (response.success && !enabled)
        {
            PurchaseWait.Authenticate();
            requester.GetAllSocialData();
        }
    }

    /// <summary>
    /// Handles late arrival the same way as LoginResponse, but on success it also saves the globals
    /// and the profile whatever state the intro is in.
    /// </summary>
    private void CreateGhostResponse(object pObject)
    {
        TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
        if (response == null)
        {
            return;
        }
        if (response.success)
        {
            Profile.SaveGlobals();
            Profile.SaveProfile();
            if (!enabled)
            {
                PurchaseWait.Authenticate();
                requester.GetAllSocialData();
            }
        }
    }


    private void Update()
    {
        // Because DoSkip ends in StartMenu, which disables this component, the achievement point
        // is added once per skip.
        if (Input.anyKey)
        {
            DoSkip();
            CheevoManager.AddPoints(CheevoType.IntroSkips, 1);
        }
    }

    private void SetAnimations()
    {
        kovoAnimation.Play(kovoLoopAnimationClip.name);
        wubAnimation.Play(wubLoopAnimationClip.name);
    }

    private void SetMusic()
    {
        musicManager.ChangeMusicStates(MenuMusicManager.MenuMusicState.STASIS);
        musicManager.bSkipped = true;
    }

    private void SetEnable()
    {
        wubDelayScript.enabled = false;

        for (int i = 0; i < disabledMeshes.Length; i++)
        {
            disabledMeshes[i].ComponentEnable(false);
        }

        for (int i = 0; i < enabledMeshes.Length; i++)
        {
            enabledMeshes[i].ComponentEnable(true);
        }

        for (int i = 0; i < disabledParticleEmitters.Length; i++)
        {
            disabledParticleEmitters[i].ComponentEnable(false);
        }
    }

    private void StartMenu()
    {
        // Deactivating the GameObject and clearing enabled both mark the intro as over; the
        // response callbacks check enabled to decide whether to authenticate themselves.
        gameObject.SetActiveRecursively(false);

        friendsScoresPanel.enabled = true;
        friendsScoresPanel.OnTimedState(0);

        enabled = false;
    }

    /// <summary>
    /// Hands over to the menu without DoSkip's jumps, leaving the animations, music and meshes as
    /// the intro left them.
    /// </summary>
    private void OnAnimate()
    {
        StartMenu();
    }

    private void DoSkip()
    {
        SetAnimations();
        SetMusic();
        SetEnable();
        StartMenu();
    }
}
