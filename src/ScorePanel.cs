/*
 * Moves the high-score anchor by game mode: top-left with offset (0.03, -0.2) in Quest mode,
 * otherwise top-right with (-0.2, -0.08).
 */
using UnityEngine;

public class ScorePanel : MonoBehaviour
{
    [SerializeField]
    private UIAnchor highScore;

    private void Awake()
    {
        bool isQuest = (LevelManager.mode == GameMode.Quest);
        highScore.side = (isQuest) ? UIAnchor.Side.TopLeft : UIAnchor.Side.TopRight;
        highScore.relativeOffset.x = (isQuest) ? 0.03f : -0.2f;
        highScore.relativeOffset.y = (isQuest) ? -0.2f : -0.08f;
    }
}
