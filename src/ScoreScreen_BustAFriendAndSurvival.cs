/*
 * Shows the run's score and distance, read from components on KovoFinder's kovo object. Awake
 * caches those components once. OnEnable, which Unity calls after Awake, rewrites both labels each
 * time the panel is shown.
 */
using UnityEngine;

public class ScoreScreen_BustAFriendAndSurvival : MonoBehaviour
{
    [SerializeField]
    private UILabel score;

    [SerializeField]
    private UILabel distance;

    private KovoDistanceMilestones kovoDistanceMilestones;
    private KovoScore kovoScore;

    private void Awake()
    {
        GameObject rObject = KovoFinder.instance.kovo;
        kovoDistanceMilestones = rObject.GetComponent<KovoDistanceMilestones>();
        kovoScore = rObject.GetComponent<KovoScore>();
    }

    private void OnEnable()
    {
        score.text = Localizer.FormatScore(kovoScore.currentScore);
        distance.text = Localizer.FormatUnits(kovoDistanceMilestones.currentDistance);
    }
}
