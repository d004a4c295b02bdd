/*
 * In Start, maps the loaded scene's name to a level type and logs an error if it is not one of the
 * four known worlds; the known worlds take no action.
 */
using UnityEngine;

public class KovoPerMapFX : MonoBehaviour
{
    void Start()
    {
        LevelType myLevelType = LevelManager.NameToType(Application.loadedLevelName);

        switch (myLevelType)
        {
            case LevelType.Mine:
                break;

            case LevelType.Engineering:
                break;

            case LevelType.Orbit:
                break;

            case LevelType.Transition:
                break;

            default:
                Debug.LogError("Not a valid world type. Where the heck did you put Kovo? Why would you do this to him?");
                break;
        }
    }

    void Update()
    {
    }
}
