/*
 * Loads the configured level when clicked; in bust-a-friend mode the friend selection is made
 * first, before GotoLevel.
 */
using UnityEngine;

public class WorldSelectButton : MonoBehaviour
{
    [SerializeField]
    string levelName;

    [SerializeField]
    QuestSelectScreen questSelect;

    [SerializeField]
    SelectFriendScreen selectFriend;

    [SerializeField]
    BustAFriendScreen bustAFriend;

    public void OnClick()
    {
        if(LevelManager.mode == GameMode.BustAFriend)
        {
            selectFriend.SelectFriends();
        }

        LevelManager.GotoLevel(levelName, false);
    }
}
