/*
 * Keeps this object and its children active only in Quest mode.
 */
using UnityEngine;

public class QuestsCompleted : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActiveRecursively(LevelManager.mode == GameMode.Quest);
    }
}
