/*
 * Single quest announcement dialog: the first instance to wake becomes the singleton and stays
 * active only in Quest mode, and Display fills its labels and starts its timed fade.
 */
using UnityEngine;

public class QuestDialog : FadingDialog
{
    static bool isActive = false;
    private static QuestDialog singleton = null;

    [SerializeField]
    UILabel title;
    [SerializeField]
    UILabel description;

    public QuestDialog() : base(new[] { 0.5f, 1, 0.5f }, new[] { 1, 1, 0.0f }, null)
    {
    }

	public static void Display(Quest pQuest)
	{
		// Also returns when no instance has woken yet, since isActive starts false.
		if (!isActive) return;
        singleton.enabled = true;
        singleton.DisplayInternal(pQuest);
	}

    protected override void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
            isActive = (LevelManager.mode == GameMode.Quest);
            gameObject.SetActiveRecursively(isActive);
            base.Awake();
        }
        else Destroy(gameObject);
    }

    void DisplayInternal(Quest pQuest)
    {
        title.text = pQuest.title;
        description.text = pQuest.description;
        OnTimedState(0);
    }
}
