/*
 * Shows the quests active in Quest mode as a stacked list of entries under a titled border that
 * grows with the list. Static AddActive, RemoveActive, UpdateEntry and Paused forward to the
 * single QuestLog instance and do nothing outside Quest mode. Each entry is cloned from a hidden
 * template into one of the fixed slots in position, and count tracks the entry total, rewriting
 * the title label whenever it changes. ResizeBorder and Place tween the border height and the
 * entry positions, and the show/hide toggle fades entries and shrinks the border without
 * destroying them.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestLog : DialogPanel
{
    /// <summary>
    /// Slot i sits SPACE*i units below the first, so slot 2 is at y = -100; the order of the
    /// entries list maps to the order of the slots.
    /// </summary>
    static readonly Vector3[] position = new Vector3[]
    {
        new Vector3(0f,     0f, 0f),
        new Vector3(0f,  -SPACE, 0f),
        new Vector3(0f, -SPACE*2, 0f),
        new Vector3(0f, -SPACE*3, 0f)
    };

    /// <summary>
    /// Border scale captured in Awake, used as the base size for every resize.
    /// </summary>
    private float INITIAL_BORDER_SCALE_X;
    private float INITIAL_BORDER_SCALE_Y;

    private const uint SPACE = 50;
    private const float BORDER_BOTTOM = 20f;

    private const float MOVE_DURATION = 0.5f;

    private static QuestLog singleton;
    /// <summary>
    /// True only when the level runs in Quest mode; set by the Awake of the first instance.
    /// </summary>
    private static bool isActive;

    [SerializeField]
    private UILabel label;

    [SerializeField]
    private GameObject masterEntry;

    [SerializeField]
    private UISlicedSprite border;

    private List<QuestLogEntry> entries = new List<QuestLogEntry>();

    private uint mCount;

    private bool mShown = true;

    /// <summary>
    /// Returns the live list itself, not a copy, and does not check isActive.
    /// </summary>
    public static List<QuestLogEntry> GetActiveEntries()
    {
        return singleton.entries;
    }

    public static void AddActive(Quest pQuest)
    {
        if (!isActive)
        {
            return;
        }

        singleton.AddActiveInternal(pQuest);
    }

    public static void RemoveActive(Quest pQuest)
    {
        if (!isActive)
        {
            return;
        }

        singleton.RemoveActiveInternal(pQuest);
    }

    public static void UpdateEntry(Quest pQuest)
    {
        if (!isActive)
        {
            return;
        }

        singleton.UpdateEntryInternal(pQuest);
    }

    public static void Paused(bool pValue)
    {
        if (!isActive || singleton == null)
        {
            return;
        }

        singleton.PausedInternal(pValue);
    }

    /// <summary>
    /// Clones the hidden template next to itself, forces the clone active, resets its scale and
    /// places it at slot pIndex. Change then fills the clone's text and starts its bounce.
    /// </summary>
    private static QuestLogEntry CreateEntry(GameObject pMaster, uint pIndex, Quest pQuest)
    {
        GameObject sEntry = Instantiate(pMaster) as GameObject;
        sEntry.SetActiveRecursively(true);
        sEntry.transform.parent = pMaster.transform.parent;
        sEntry.transform.localScale = new Vector3(1f, 1f, 1f);
        sEntry.transform.localPosition = position[pIndex];

        QuestLogEntry rScript = sEntry.GetComponent<QuestLogEntry>();
        rScript.quest = pQuest;
        rScript.Change();
        return rScript;
    }


    private uint count
    {
        get
        {
            return mCount;
        }
        set
        {
            // Every assignment rebuilds the title: 3 gives the title followed by " (3)", and 0
            // gives the bare title. Because count++ goes through this setter, it refreshes the
            // label too.
            mCount = value;

            string sLabel = Localizer.GiveText("UI_QUEST_LOGTITLE",null);
            
            if (mCount != 0)
            {
                sLabel += " (" + count + ")";
            }

            label.text = sLabel;
        }
    }

    protected override void Awake()
    {
        // The first QuestLog becomes the singleton; any later one destroys its own object.
        if (singleton == null)
        {
            isActive = LevelManager.mode == GameMode.Quest;

            singleton = this;
            base.Awake();

            OnEnablePanel();
            // Outside Quest mode the whole log is hidden.
            gameObject.SetActiveRecursively(isActive);
            // The template stays inactive so that only its clones are shown.
            masterEntry.SetActiveRecursively(false);

            Vector3 rScale = border.transform.localScale;
            INITIAL_BORDER_SCALE_X = rScale.x;
            INITIAL_BORDER_SCALE_Y = rScale.y;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        OnDisablePanel();
    }

    /// <summary>
    /// Retweens every entry to the slot matching its list index, which closes the gap left by a
    /// removal.
    /// </summary>
    private void Place()
    {
        for (int i = 0; i < entries.Count; ++i)
        {
            TweenPosition.Begin(entries[i].gameObject, MOVE_DURATION, position[i]);
        }
    }

    /// <summary>
    /// Turns colliders and pulses on or off according to mShown and fades every entry widget to
    /// pAlpha. It then sizes the border for pAlpha*count entries: alpha 0 shrinks the border to its
    /// initial height, and alpha 1 fits all entries.
    /// </summary>
    private void Show(float pAlpha)
    {
        // Entries
        foreach (QuestLogEntry rEntry in entries)
        {
            Collider[] rArray = rEntry.gameObject.GetComponentsInChildren<Collider>();
            foreach (Collider rCollider in rArray)
            {
                rCollider.enabled = mShown;
            }

            PulseColor[] rPulseArray = rEntry.gameObject.GetComponentsInChildren<PulseColor>();
            foreach (PulseColor rPulse in rPulseArray)
            {
                rPulse.enabled = mShown;
            }

            UIWidget[] rWidgetArray = rEntry.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget rWidget in rWidgetArray)
            {
                TweenAlpha.Begin(rWidget.gameObject, MOVE_DURATION, pAlpha);
            }
        }

        // Border
        uint sCount = (uint)(pAlpha * count);
        ResizeBorder(sCount);
    }

    private void ResizeBorder(uint pSize)
    {
        // Height is the initial height plus BORDER_BOTTOM plus SPACE per entry, so 2 entries give
        // initial + 20 + 100; zero entries keep the initial height.
        float rHeight = INITIAL_BORDER_SCALE_Y;
        if (pSize != 0)
        {
            rHeight += BORDER_BOTTOM + (pSize * SPACE);
        }

        TweenScale.Begin(border.gameObject, MOVE_DURATION, new Vector3(INITIAL_BORDER_SCALE_X, rHeight, 1f));
    }

    private void AddActiveInternal(Quest pQuest)
    {
        // The new entry takes slot count, the first free slot, before count is incremented.
        entries.Add(CreateEntry(masterEntry, count, pQuest));
        count++;

        ResizeBorder(count);
    }

    private void RemoveActiveInternal(Quest pQuest)
    {
        count--;

        ResizeBorder(count);

        // Only the first entry bound to pQuest is removed; the break also leaves the foreach
        // before the modified list is enumerated again.
        foreach (QuestLogEntry rEntry in entries)
        {
            if (rEntry.quest == pQuest)
            {
                entries.Remove(rEntry);
                Destroy(rEntry.gameObject);
                break;
            }
        }

        Place();
    }

    private void UpdateEntryInternal(Quest pQuest)
    {
        // Refreshes only the first entry bound to pQuest; Change also replays that entry's bounce.
        foreach (QuestLogEntry rEntry in entries)
        {
            if (rEntry.quest == pQuest)
            {
                rEntry.Change();
                break;
            }
        }
    }

    public void PausedInternal(bool pValue)
    {
        foreach (QuestLogEntry rEntry in entries)
        {
            rEntry.Paused(pValue);
        }
    }

    void OnShowHideToggle()
    {
        // mShown is flipped before Show, which reads it to enable or disable entry input.
        mShown = !mShown;

        float sAlpha = (mShown)? 1f : 0f;
        Show(sAlpha);
    }
}
