/*
 * Opens the world selection for the current game mode. OnModeSwitch stores the mode from its int
 * index and pushes the panel. Push activates only the mode panel whose array index equals the
 * GameMode value, so modes must follow that order. It also turns on the level locks except in
 * bust-a-friend mode, and locks the transition in quest mode.
 */
using UnityEngine;

///<summary>
///Controls the World select panel activations.
///</summary>
public class WorldSelect : DialogPanelWithFadeout
{
    [SerializeField]
    ActivateChildrenToggle[] modes;

    [SerializeField]
    WorldSelectLocks locks;

    [SerializeField]
    DemoVersionLock transitionMode;

    public void OnModeSwitch(int pMode)
    {
        LevelManager.mode = (GameMode)pMode;
        PushInternal();
        OnDisableParent();
    }

    protected override void Push()
    {
        FadeoutScreen.Push(fadeoutDepth);
        SetColliders(true);

        for(int i = 0; i < modes.Length; ++i)
            modes[i].Activate(i == (int)LevelManager.mode);

        if(LevelManager.mode != GameMode.BustAFriend)
            locks.Activate(true);

        if(LevelManager.mode == GameMode.Quest)
            transitionMode.Lock();
    }

    protected override void OnDisablePanel()
    {
        FadeoutScreen.Pop();
        SetColliders(false);
        PopInternal();
    }
}
