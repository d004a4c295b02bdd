using UnityEngine;

/// <summary>
/// Resumes time on click only when no PauseMenu still reports itself paused.
/// </summary>
public class HackUnpauseOnClick : MonoBehaviour
{
    protected void OnClick()
    {
        bool stillPaused = false;

        //Ensure the game is really supposed to be running again and not another panel is trying to display the contents.
        foreach (PauseMenu menu in FindSceneObjectsOfType(typeof(PauseMenu)))
        {
            stillPaused = stillPaused || menu.paused;
        }

        // Only timeScale is restored; cursor and quest log stay as they are.
        if (!stillPaused) Time.timeScale = 1f;
    }
}
