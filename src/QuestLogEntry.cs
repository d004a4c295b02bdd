/*
 * Displays one active quest: its title, its log text with current and required points filled in,
 * and a progress bar. Each time the text is refreshed, the label plays a short scale bounce.
 * Paused shows the remove button, and OnRemove hands the quest to the QuestHandler on KovoFinder's
 * kovo object and then locks the quest.
 */
using UnityEngine;

public class QuestLogEntry : MonoBehaviour
{
    protected const float BOUNCETIME = 0.4f; //unit time for bounce effect
    protected const float SIZEMOD = 1.3f;

    [SerializeField]
    private UILabel description;

    [SerializeField]
    private QuestLogEntryRemoveButton removeButton;

    [SerializeField]
    public DialogPanel confirmationPanel;
    
    [SerializeField]
    private UISlider progressBar;

    [SerializeField]
    public Quest quest;
    
    private Vector3 originalSize;
    private Vector3 targetSize;
    private float currentBounce;
    private bool isBounce = false;

    public uint index
    {
        get;
        set;
    }

    /// <summary>
    /// Stores the label's resting scale before any bounce, so that every bounce returns to it.
    /// </summary>
    private void Awake()
    {
        removeButton.Enable(false);
        confirmationPanel.Activate(false);

        LocalizedFontSet.Process(description);
        
        originalSize = description.transform.localScale;
    }

    public void Paused(bool pValue)
    {
        // Notifies the parent object, shows the remove button only while paused, and closes any
        // open confirmation.
        base.gameObject.transform.parent.gameObject.SendMessage("OnColliderEnable");
        removeButton.Enable(pValue);
        confirmationPanel.Activate(false);
    }

    public void Change()
    {
        Quest sQuest = quest;
        string sLogString = sQuest.logString;
        // A log string "Get `x of `y" with 3 current and 10 required points becomes "Get 3 of 10".
        sLogString = Localizer.ReplaceTokens(sLogString, "`x", sQuest.currentPoints);
        sLogString = Localizer.ReplaceTokens(sLogString, "`y", sQuest.requiredPoints);

        QuestFeedback.instance.LogFeedback(quest, this.transform);

        // The [FFFFFF]...[-] color tag paints the log text white after the title.
        description.text = sQuest.title + " - [FFFFFF]" + sLogString + "[-]";
        progressBar.sliderValue = (sQuest.percent);
        
        ActivateEffect();
    }

    void OnRemove()
    {
        QuestHandler sHandler = KovoFinder.instance.kovo.GetComponent<QuestHandler>();
        sHandler.RemoveActive(quest);
        quest.isLocked = true;
    }

    private void ActivateEffect()
    {
        isBounce = true;
        currentBounce = BOUNCETIME;
        // The label grows toward 1.3 times its resting scale.
        targetSize = originalSize * SIZEMOD;
    }

    private void Bounce()
    {
        if (currentBounce <= 0)
        {
            isBounce = false;
        }
        // The bounce starts at BOUNCETIME 0.4 and drops by deltaTime/0.4 each frame, so it reaches
        // zero after about 0.16 s. The check above runs before this step, so the frame that ends
        // the bounce still applies one more step.
        currentBounce -= (Time.deltaTime / BOUNCETIME);
        description.transform.localScale = Mathfx.Lerp(originalSize, targetSize, currentBounce); 
    }

    private void Update()
    {
        if (isBounce)
        {
            Bounce();
        }
    }
}
