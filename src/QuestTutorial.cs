/*
 * Runs a keyboard movement tutorial for the player: pressing T, or calling StartTutorial, turns it
 * on, shows the first tutorial asset and reports the start to the HUD panel. While it is active,
 * Tutorial checks whether the key for the current step is held and schedules TutProgress after a
 * short delay. TutProgress raises the tutorial quest's points, uses them as the new step, and then
 * shows the next asset or ends the tutorial. Escape aborts it, and each chunk change clears the
 * player's current chunk and the one after it.
 */
using UnityEngine;

public class QuestTutorial : MonoBehaviour {

    /// <summary>
    /// Delay before a step advances; while TutProgress is pending, Update does not call Tutorial,
    /// so one key press counts once.
    /// </summary>
    private const float DELAYTIME = 0.25f;

    public GameObject[] TutorialAssets;
    public GameObject ReadyGo;
    public GameObject EscapeGraphic;

    /// <summary>
    /// Step index into TutorialAssets and the Tutorial switch; TutProgress copies it from the
    /// quest's currentPoints after each step.
    /// </summary>
    private int currentposition = 0;
    private GameObject myKovo;
    private KovoChunkFinder myFinder;
    /// <summary>
    /// Chunk seen on the last active frame. It starts null, so the first active frame with a chunk
    /// counts as a change.
    /// </summary>
    private TreePooledChunk myCurrent;
    /// <summary>
    /// Set by Tutorial before TutProgress is scheduled; step 5 leaves it as is, so the step 4 text
    /// is shown again.
    /// </summary>
    private string progressString;
	private HUDFeedback myHUDFeedback;

    public static QuestTutorial instance;

    public static bool TutorialActive
    {
        get;
        private set;
    }

	void Start () {
		instance = this;
        foreach (GameObject i in TutorialAssets)
        {
            i.SetActiveRecursively(false);
        }
        // Needs a Player-tagged object with a KovoChunkFinder and an object named "Feedback Panel"
        // with a HUDFeedback.
        myKovo = GameObject.FindGameObjectWithTag("Player");
        myFinder = myKovo.GetComponent<KovoChunkFinder>();
        myHUDFeedback = GameObject.Find("Feedback Panel").GetComponent<HUDFeedback>();
        EscapeGraphic.SetActiveRecursively(false);
	}

	// Clears static instance upon destruction
	void OnDestroy(){
		if (instance == this){
			instance = null;
		}
	}

    /// <summary>
    /// Unlike the T key path in Update, this does not add the quest to the QuestHandler, and it
    /// sets Slow acceleration, which AbortTutorial resets.
    /// </summary>
    public void StartTutorial()
    {
        Debug.Log("Tutorial is active");
            TutorialActive = true;
            // Tutorial runs at once, so a key that is already held can finish the first step.
            TutorialAssets[currentposition].SetActiveRecursively(true);
            Tutorial();
			myHUDFeedback.Feedback(this.gameObject, new QuestArgs(Quest.Type.Tutorial, "Tutorial Mode", "Start!", HUDFeedback.FeedbackType.QUESTBEGIN));
            KovoFinder.instance.kovoRush.SetAccelerationMode(KovoRush.AccelerationMode.Slow);
    }

    private void TutProgress()
    {
        Debug.Log("When we activated the tutorial we had " + this.currentposition + " points.");
        NGUITools.SetActive(TutorialAssets[currentposition], false);
        // Example: at step 2, Space makes the points 3, which hides the Space asset and shows the
        // W/Up asset.
        QuestManager.GetTutorialQuest().currentPoints++;
        this.currentposition = QuestManager.GetTutorialQuest().currentPoints;
        // After the Tab step the points go from 5 to 6, which ends the tutorial.
        if (QuestManager.GetTutorialQuest().isSuccessful || QuestManager.GetTutorialQuest().currentPoints > 5)
        {
            Debug.Log("Tutorial Complete!");
            AbortTutorial();
            NGUITools.SetActive(this.gameObject, false);
			myHUDFeedback.Feedback(this.gameObject, new QuestArgs(Quest.Type.Tutorial, "Tutorial Complete", "That'll do, pig", HUDFeedback.FeedbackType.QUESTEND));
        }
        else
        {
            NGUITools.SetActive(TutorialAssets[currentposition], true);
			myHUDFeedback.Feedback(this.gameObject, new QuestArgs(Quest.Type.Tutorial, "Tutorial Mode", progressString, HUDFeedback.FeedbackType.QUESTPROGRESS));
        }
    }

    /// <summary>
    /// Checks for correct keyboard movement inputs when in "Tutorial Mode" and updates the related tutorial quests.
    /// </summary>
    private void Tutorial()
    {
        // GetKey tests held keys, and Update only calls this on frames where some key was newly
        // pressed.
        switch (currentposition)
        {
            case 0:
                if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
                {
                    progressString = "Excellent!";
                    Invoke("TutProgress", DELAYTIME);
                }
                break;
            case 1:
                if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
                {
                    progressString = "You Rock!";
                    Invoke("TutProgress", DELAYTIME);
                }
                break;
            case 2:
                if (Input.GetKey(KeyCode.Space))
                {
                    progressString = "Progress Get!";
                    Invoke("TutProgress", DELAYTIME);
                }
                break;
            case 3:
                if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
                {
                    progressString = "Ya dun good.";
                    Invoke("TutProgress", DELAYTIME);
                }
                break;
            case 4:
                if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
                {
                    progressString = "SYCK NA$TY";
                    Invoke("TutProgress", DELAYTIME);
                }
                break;
            case 5:
                if (Input.GetKey(KeyCode.Tab))
                {
                    Invoke("TutProgress", DELAYTIME);
                }
                break;
            // Reached only when the step index is past 5 and TutProgress has not ended the
            // tutorial.
            default:
                Debug.LogWarning("Tutorial Quest reporting too many points. Please fix the Tutorial Quest");
                break;
        }
    }

	// Update is called once per frame
	void Update () {

        if (!TutorialActive && Input.GetKey(KeyCode.T))
        {
            
            Debug.Log("Tutorial is active!");
            // The T start also adds the tutorial quest to the player's QuestHandler, which Escape
            // removes again.
            myKovo.GetComponent<QuestHandler>().AddActive(QuestManager.GetTutorialQuest());
            TutorialActive = true;
            TutorialAssets[currentposition].SetActiveRecursively(true);
            Tutorial();
            myHUDFeedback.Feedback(this.gameObject, new QuestArgs(Quest.Type.Tutorial, "Tutorial Mode", "Start!", HUDFeedback.FeedbackType.QUESTBEGIN));
        }

        if (TutorialActive && Input.GetKey(KeyCode.Escape))
        {
            myKovo.GetComponent<QuestHandler>().RemoveActive(QuestManager.GetTutorialQuest());
            AbortTutorial();
            // Returning stops this frame's chunk and step checks from running after the abort.
            return;
        }

        if (TutorialActive)
        {
            // ClearNextTwo reads the finder's new chunk, so it clears the chunk the player just
            // entered and the chunk after it.
            if (myFinder.currentChunk != myCurrent)
            {
                ClearNextTwo();
            }
            myCurrent = myFinder.currentChunk;
        }


        // Steps check held keys, but only on frames where some key was newly pressed and no
        // step is already pending.
        if (TutorialActive && Input.anyKeyDown && !IsInvoking("TutProgress"))
        {
            Tutorial();
        }
	}

    ///<summary>
    ///Shuts off active tutorial
    ///</summary>
    private void AbortTutorial()
    {
        // currentposition and the quest points are not reset here, so a later start resumes at the
        // step already reached.
        KovoFinder.instance.kovoRush.SetAccelerationMode(KovoRush.AccelerationMode.Default);
        foreach (GameObject i in TutorialAssets)
        {
            NGUITools.SetActive(i, false);
        }
        TutorialActive = false;
        EscapeGraphic.SetActiveRecursively(false);
        // Turning off this object stops its Update, so the T key no longer works until something
        // activates it again.
        NGUITools.SetActive(this.gameObject, false);
    }

    private void ClearNextTwo()
    {
        myFinder.currentChunk.next.Clear();
        myFinder.currentChunk.Clear();
    }
}
