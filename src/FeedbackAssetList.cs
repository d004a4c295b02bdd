/*
 * Bundles the three audio clips played when a quest starts, progresses and succeeds; each clip is
 * set once at construction.
 */
using UnityEngine;

public class FeedbackAssetList {
  public FeedbackAssetList(
    AudioClip newStartClip, AudioClip newProgressClip,
    AudioClip newSuccessClip) {
    startClip = newStartClip;
    progressClip = newProgressClip;
    successClip = newSuccessClip;
  }

  public AudioClip startClip { get; private set; }
  public AudioClip progressClip { get; private set; }
  public AudioClip successClip { get; private set; }
}
