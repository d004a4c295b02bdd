/*
 * On restart, respawns the ragdoll and then closes the given number of panels, starting from the
 * top.
 */
using UnityEngine;

public class RestartPanel : DialogPanelWithFadeout
{
    void OnRestart(int depth)
    {
        KovoFinder.instance.GetComponent<KovoRagdoll>().Respawn();
        DialogPanel sPanel = top;
        // A depth of 2 deactivates the top panel and then its parent.
        for (int i = 0; i < depth; ++i)
        {
            sPanel.OnDeactivate();
            sPanel = sPanel.parent;
        }
    }
}
