/*
 * Shows one survival rating requirement, dimmed to half alpha with a lock image until the best
 * score reaches it.
 */
using UnityEngine;

///<summary>
///Represents a survival ability. Referenced in WorldSurvival.
///</summary>
public class SurvivalRating : MonoBehaviour
{
    [SerializeField]
    UILabel rating;

    [SerializeField]
    UIWidget lockImage;

    bool locked = true;

    public void SetValue(float pHighest, float pRating)
    {
        rating.text = Localizer.FormatScore(pRating);
        // A best score equal to the requirement already unlocks it.
        locked = pHighest < pRating;
        rating.alpha = (locked) ? 0.5f : 1.0f;
        lockImage.enabled = locked;
    }
}
