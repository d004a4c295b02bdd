/*
 * Fills the Quest-mode score panel with the number of quests beaten and a localized line naming
 * the current difficulty.
 */
using UnityEngine;

public class ScoreScreen_Quest : MonoBehaviour
{
    [SerializeField]
    private UILabel difficultyLabel;

    [SerializeField]
    private UILabel questsBeatenLabel;

    [SerializeField]
    private UILabel[] trophies;

    public void SetValues(uint pQuestsBeaten)
    {
        string sQuests = string.Format("{0}",pQuestsBeaten);
        string sDifficulty = Localizer.GiveText("UI_HUD_ONDIFFICULTYMODE");
        sDifficulty = Localizer.ReplaceTokens(sDifficulty, "`x", Localizer.FormatDifficulty(Profile.current.difficulty));

        difficultyLabel.text = sDifficulty;
        questsBeatenLabel.text = sQuests;
    }

    private void SetTrophies(string pQuestsbeaten)
    {
        for (int i = 0; i < trophies.Length; ++i)
        {
            // Trophies up to and including the current difficulty index show pQuestsbeaten and the
            // rest show "0"; for example, difficulty 1 fills trophies 0 and 1.
            trophies[i].text = (i <= Profile.current.difficulty) ? pQuestsbeaten : "0";
        }
    }
}
