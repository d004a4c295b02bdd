/*
 * Pause dialog toggled by Escape or P while the player lives. Setting paused routes to Push or
 * Pop, which show or hide the panel and then call Paused, where mPaused, timeScale, the cursor and
 * QuestLog change together.
 */
using UnityEngine;

public class PauseMenu : DialogPanelWithFadeout
{
    bool mPaused = false;

    public bool paused
    {
        get { return mPaused; }
        // Doesn't assign mPaused itself; Paused does that after the panel changes.
        private set { if (value) Push(); else Pop(); }
    }

    protected override void Awake()
    {
        base.Awake();
        Screen.showCursor = mPaused;
    }

    void Update()
    {
        if (KovoFinder.instance.kovoHealth.isAlive && (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P)))
        {
            paused = !paused;
        }
    }

    void Paused(bool pValue)
    {
        Time.timeScale = pValue ? 0f : 1f;
        Screen.showCursor = pValue;
        QuestLog.Paused(pValue);
        mPaused = pValue;
    }

    public void OnPause(bool pValue)
    {
        paused = pValue;
    }

    protected override void Push()
    {
        OnEnablePanel();
        Paused(true);
    }

    protected override void Pop()
    {
        OnDisablePanel();
        Paused(false);
        // SetColliders may have disabled the component; re-enabling it keeps Update listening for
        // the pause key.
        enabled = true;
    }

    public override void SetColliders(bool pValue)
    {
        enabled = pValue;
        if (pValue) OnEnableParent();
        else OnDisableParent();

        base.SetColliders(pValue);

        // Keeps the topmost quest confirmation panel clickable after the colliders change.
        foreach (QuestLogEntry entry in QuestLog.GetActiveEntries())
        {
            DialogPanel dialog = entry.confirmationPanel;
            if (DialogPanel.IsTop(dialog)) dialog.SetColliders(true);
        }
    }
}
