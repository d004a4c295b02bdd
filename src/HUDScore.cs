/*
 * Animated score label that can also celebrate: PlayFX walks every live widget of the tag type,
 * playing its sound and a particle offset to the right by half its x scale.
 */
using UnityEngine;

[RequireComponent(typeof(SuperAudioSource))]
public class HUDScore<TagType> : HUDLabelAnimated<TagType>
{
    SuperAudioSource highScoreBeatSound;

    protected override void Awake()
    {
        highScoreBeatSound = GetComponent<SuperAudioSource>();
        // Panned left in Quest mode and right otherwise.
        highScoreBeatSound.pan = LevelManager.mode == GameMode.Quest ? -0.5f : 0.5f;
        formatter = Localizer.FormatScore;
        base.Awake();
    }

    public static void PlayFX()
    {
        for (int i = 0; i < mWidgets.Count; ++i)
        {
            HUDScore<TagType> hs = mWidgets[i] as HUDScore<TagType>;
            hs.highScoreBeatSound.Play();
            Transform trans = mWidgets[i].transform;
            Vector3 pos = trans.position + new Vector3(trans.localScale.x / 2f, 0f, 0f);
            KovoFinder.instance.particleRoot.PlayParticle(5070, pos, Vector3.zero, Quaternion.identity);
        }
    }
}
