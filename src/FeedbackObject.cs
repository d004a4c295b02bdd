/*
 * Builds a GameObject with two AudioSources for one quest, using the clip set that QuestFeedback's
 * asset map holds for the quest's type. The start source plays the start clip. The main source
 * plays the progress clip, with pitch rising as the quest's percent grows, and SuccessFX switches
 * it to the success clip. Particle effects are spawned at a given transform through KovoFinder's
 * particle root.
 */
using UnityEngine;

public class FeedbackObject {
  private FeedbackAssetList myFeedbackAssetList;
  private AudioSource myAudioSource;
  private AudioSource myStartAudioSource;
  public GameObject myGameObject;
  public ulong staggerFactor;

  public FeedbackObject(Quest myQuest) {
    quest = myQuest;

    myFeedbackAssetList = QuestFeedback.instance.assetMap[quest.type];

    myGameObject = new GameObject("FeedbackObject");
    myAudioSource = myGameObject.AddComponent<AudioSource>();
    myAudioSource.playOnAwake = false;
    myAudioSource.clip = myFeedbackAssetList.progressClip;
    // Unity gives lower priority numbers precedence, so the start source (98) outranks this one
    // (100).
    myAudioSource.priority = 100;

    myStartAudioSource = myGameObject.AddComponent<AudioSource>();
    myStartAudioSource.playOnAwake = false;
    myStartAudioSource.clip = myFeedbackAssetList.startClip;
    myStartAudioSource.priority = 98;
  }

  public Quest quest { get; private set; }
  public float pan {
    get { return myAudioSource.pan; }
    // The getter reads only the main source; the setter keeps both sources panned alike.
    set { myAudioSource.pan = value; myStartAudioSource.pan = value; }
  }

  /// <summary>
  /// Length of whichever clip the main source holds, so after SuccessFX it is the success clip's
  /// length.
  /// </summary>
  public float timeToDie {
    get {
      return myAudioSource.clip.length;
    }
  }

  public void StartFX() {
    myStartAudioSource.Play();
  }

  public void ProgressFX() {
    // Percent 0 gives pitch 0.75, percent 0.5 about 1.08, and percent 1 about 1.42.
    myAudioSource.pitch = .75f + quest.percent / 1.5f;
    if (quest.type != Quest.Type.Timed) {
      // Delays playback by staggerFactor * 12000 samples; Timed quests play at once.
      myAudioSource.Play(staggerFactor * 12000);
    } else {
      myAudioSource.Play();
    }
  }

  public void SuccessFX() {
    myAudioSource.pitch = 1;
    myAudioSource.clip = myFeedbackAssetList.successClip;
    myAudioSource.Play();
  }

  public void DiageticFX(Transform location) {
    switch (quest.type) {
    case Quest.Type.Jump:
      // For Jump the effect spawns 2.2 units below the location and moves forward at the current
      // rush speed.
      KovoFinder.instance.particleRoot.PlayParticle(5020,
        location.position - new Vector3(0, 2.2f, 0),
        KovoFinder.instance.kovoRush.actualSpeed * Vector3.forward,
        KovoFinder.instance.transform.rotation);
      break;
    case Quest.Type.Dodge:
      KovoFinder.instance.particleRoot.PlayParticle(5020, location.position,
        KovoFinder.instance.kovoRush.actualSpeed * Vector3.forward,
        KovoFinder.instance.transform.rotation);
      break;
    default:
    break;
    }
  }

  public void LogFX(Transform location) {
    if (quest.type != Quest.Type.Timed)
    KovoFinder.instance.particleRoot.PlayParticle(5030, location.position,
      new Vector3(quest.percent * -2.0f, 0.0f, 0.0f), location.rotation);

    if (quest.isSuccessful) {
      KovoFinder.instance.particleRoot.PlayParticle(5060, location.position, Vector3.zero,
        Quaternion.identity);
    }
  }

  public void ExplodeIcon() {
  }
}
