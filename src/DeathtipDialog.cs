/*
 * Singleton fading dialog that shows a tip for the damage type that killed the player while the
 * game runs slowed down. Display does nothing when tips are off in the profile. Otherwise it
 * enables the single instance, sets the time scale to 0.4, disables the pause menu and starts the
 * timed states. OnStateEnd restores time scale 1, re-enables the pause menu and hides the cursor.
 */
using UnityEngine;

public class DeathtipDialog : FadingDialog
{
    private const float TIME_SCALE = 0.4f;
    
    /// <summary>
    /// Set by the first instance to run Awake; any later instance destroys its own game object.
    /// </summary>
    private static DeathtipDialog singleton = null;

    public static void Display(DamageType pType)
    {
        if (!Profile.globals.deathtipsOn)
        {
            return;
        }

        singleton.enabled = true;
        singleton.DisplayInternal(pType);
    }

    [SerializeField]
    private UILabel title;

    [SerializeField]
    private UILabel description;

    [SerializeField]
    private UICheckbox deathtipsCheckbox;
    
    [SerializeField]
    private PauseMenu pauseMenu;

    public DeathtipDialog() : base(new float[3]{0.5f, 3f, 0.5f}, new float[3]{1f, 1f, 0f}, new bool[3]{false, true, false}){}

    protected override void Awake ()
    {
        if (singleton == null)
        {
            singleton = this;
            base.Awake();

            enabled = false;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    private void Update()
    {
        // Any key except W or a mouse button closes the dialog; until then the cursor stays
        // visible.
        if (Input.anyKeyDown && !Input.GetKey(KeyCode.W) && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2))
        {
            Hide();
            Screen.showCursor = false;
        }
        else
        {
            Screen.showCursor = true;
        }
    }

    private void DisplayInternal (DamageType pType)
    {
        // slow down the game
        Time.timeScale = TIME_SCALE;
        pauseMenu.enabled = false;
        
        // display
        Screen.showCursor = true;

        LocalizedFontSet.Process(title);
        LocalizedFontSet.Process(description);

        title.text = DeathtipManager.GetTitle(pType);
        description.text = DeathtipManager.GetMessage(pType);

        OnTimedState();
    }
    
    protected override void OnStateEnd()
    {
        // restore the game speed
        pauseMenu.enabled = true;
        Time.timeScale = 1f;
        Screen.showCursor = false;

        base.OnStateEnd();
    }

    private void OnDeathtipsOff()
    {
        deathtipsCheckbox.isChecked = false;
        Profile.globals.deathtipsOn = false;
        Hide();
    }

    private void Hide ()
    {
        // Jumps straight to state 2, skipping the states before it.
        OnTimedState(2);
        enabled = false;
    }

    protected override void OnStateChange (int pState = 0)
    {
        if (pState == 0)
        {
            Screen.showCursor = true;
        }

        base.OnStateChange (pState);
    }
}
