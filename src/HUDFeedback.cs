/*
 * Routes HUD feedback events to handlers by type. Awake fills DFeedbackFunction with one handler
 * per FeedbackType, and Feedback looks up the args' myFeedbackType and calls that handler. The
 * quest handlers share the title and description labels: QuestBeginFeedback finds them and
 * activates the panel, QuestProgressFeedback updates them, and QuestEndFeedback updates them and
 * deactivates the panel, each playing its own clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDFeedback : MonoBehaviour
{
    #region Variables
    public GameObject TutorialBackground;
    public GameObject BustBackground;
    public GameObject DodgeBackground;
    public GameObject JumpBackground;
    public GameObject CollectBackground;
    public GameObject SurviveBackground;
	
    public AudioClip QuestProgressClip;
    public AudioClip QuestBeginClip;
    public AudioClip QuestEndSuccessClip;
    public AudioClip AchievementClip;
	
    UILabel feedbackTitle;
    UILabel feedbackDesc;
    UISprite feedbackBackground;
    GameObject feedbackObject;
	
	public delegate void FeedbackFunction(TEArgs myArgs);
	
    public enum FeedbackType
    {
        NONE,
        EXPLOSION,
        LIGHTNING,
        QUESTBEGIN,
        QUESTPROGRESS,
        QUESTEND,
        BAMF,
        ACHIEVEMENT,
        BUSTCOMBO
    }
	
	/// <summary>
	/// Each key may be added only once; Dictionary.Add throws on a duplicate.
	/// </summary>
	public Dictionary<FeedbackType, FeedbackFunction> DFeedbackFunction = new Dictionary<FeedbackType, FeedbackFunction>();

    #endregion
	#region Init
	
	void Awake()
	{
		// All nine FeedbackType values get an entry, so Feedback finds a handler for every current
		// type.
		DFeedbackFunction.Add(FeedbackType.NONE, NoFeedback);
		DFeedbackFunction.Add(FeedbackType.EXPLOSION, ExplosionFeedback);
		DFeedbackFunction.Add(FeedbackType.LIGHTNING, LightningFeedback);
        DFeedbackFunction.Add(FeedbackType.QUESTBEGIN, QuestBeginFeedback);
        DFeedbackFunction.Add(FeedbackType.QUESTPROGRESS, QuestProgressFeedback);
        DFeedbackFunction.Add(FeedbackType.QUESTEND, QuestEndFeedback);
		DFeedbackFunction.Add(FeedbackType.BAMF, BamfFeedback);
		DFeedbackFunction.Add(FeedbackType.ACHIEVEMENT, AchievementFeedback);
		DFeedbackFunction.Add(FeedbackType.BUSTCOMBO, BustComboFeedback);
	}

    #endregion
    #region Feedback Methods
	
	void NoFeedback(TEArgs myArgs)
	{
	}
	
	void ExplosionFeedback(TEArgs myArgs)
	{
	}
	
	void LightningFeedback(TEArgs myArgs)
	{
	}

    void QuestBeginFeedback(TEArgs myArgs)
    {
        // A cast, so these handlers throw InvalidCastException for anything other than QuestArgs
        // or a subclass of it.
        QuestArgs args = (QuestArgs)myArgs;
        // SendMessage requires a receiver for OnActivate on this object, or Unity logs an error.
        gameObject.SendMessage("OnActivate");
        // The labels are looked up by name only here, so a quest must begin before progress or end
        // can write to them.
        feedbackTitle = GameObject.Find("TitleLabel").GetComponent<UILabel>();
        feedbackDesc = GameObject.Find("DescriptionLabel").GetComponent<UILabel>();
        feedbackTitle.text = args.Title;
        feedbackDesc.text = args.Description;
        // The shared AudioSource's volume is set before each clip: 0.85 here, 0.5 for progress and
        // 0.8 for the end.
        audio.volume = 0.85f;
        audio.PlayOneShot(QuestBeginClip);
    }

    void QuestProgressFeedback(TEArgs myArgs)
    {
        QuestArgs args = (QuestArgs)myArgs;
        feedbackTitle.text = args.Title;
        feedbackDesc.text = args.Description;
        audio.volume = 0.5f;
        audio.PlayOneShot(QuestProgressClip);
    }

    void QuestEndFeedback(TEArgs myArgs)
    {
        QuestArgs args = (QuestArgs)myArgs;
        feedbackTitle.text = args.Title;
        feedbackDesc.text = args.Description;
        audio.volume = 0.8f;
        audio.PlayOneShot(QuestEndSuccessClip);
        // OnDeactivate is sent last, after the final text and clip.
        gameObject.SendMessage("OnDeactivate");
    }
	
	void BamfFeedback(TEArgs myArgs)
	{
        Debug.Log("Fuck yo shit");
	}
	
	void AchievementFeedback(TEArgs myArgs)
	{
	}
	
	void BustComboFeedback(TEArgs myArgs)
	{
		Debug.Log("herp im a derp");
	}

    void ShowFeedback(string inTitle, string inDesc)
    {
        // Activates this object and all its children before writing the labels, which must already
        // have been found.
        gameObject.SetActiveRecursively(true);
        feedbackTitle.text = inTitle;
        feedbackDesc.text = inDesc;
    }

    void ShowFeedback(string inTitle, string inDesc, Quest.Type pType)
    {
        GetCategory(pType);
    }

    #endregion
    #region Mundane methods

    void OnEnabled()
    {
    }

	public void Feedback(GameObject callingObject, TEArgs myArgs)
	{
		// Throws KeyNotFoundException for a type with no entry.
		DFeedbackFunction[myArgs.myFeedbackType](myArgs);
	}

    void GetCategory(Quest.Type pType)
    {
        switch (pType)
        {
            case Quest.Type.Tutorial:
                break;
            case Quest.Type.Bust:
                break;
            case Quest.Type.Dodge:
                break;
            case Quest.Type.Jump:
                break;
            case Quest.Type.Collect:
                break;
            case Quest.Type.Timed:
                break;
        }
    }
	#endregion
}
