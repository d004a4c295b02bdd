/*
 * Form where the player sends a taunt back after beating challenges, picking either a template
 * taunt or custom text. The checkbox and input handlers keep isCustom in step with the chosen
 * option. OnSubmit checks custom text, then sends each beaten challenge with the taunt and marks
 * its original message deleted.
 */
using UnityEngine;
using System.Collections.Generic;

using TGIAPI;

public class ChallengeWinForm : ChallengeForm
{
    [SerializeField]
    private UIPopupList templateTaunts;

    [SerializeField]
    private UICheckbox templateCheckbox;

    [SerializeField]
    private UICheckbox customCheckbox;

    [SerializeField]
    private UICheckbox facebookCheckbox;

    [SerializeField]
    private ActivateChildrenToggle challengeWait;

    private bool isCustom;  

    protected override void Awake ()
    {
        base.Awake(); 

        List<string> iTemplateTaunts = Localizer.GiveTextSequence("UI_HUD_CHALLENGETAUNT", 0, 7);
        for (int i = 0; i < iTemplateTaunts.Count; i ++)
        {
            templateTaunts.items.Add(iTemplateTaunts[i]);
        }

        string iMessage = Localizer.GiveText("UI_HUD_INVALIDTAUNT", null);
        // The error text is prepared once here; CheckTaunt only turns it on.
        errors[0].text = Localizer.ReplaceTokens(iMessage, "`x", 70);
    }

    /// <summary>
    /// Returns true only for custom text that is empty or that IsTauntLengthLong rejects; template
    /// taunts always pass.
    /// </summary>
    protected bool CheckTaunt ()
    {
        if (!isCustom)
        {
            return false;
        }

        ClearErrors();

        UILabel iError = errors[0];
        string iTaunt = inputs[0].text;

        bool iInvalid = string.IsNullOrEmpty(iTaunt) || BustAFriendManager.IsTauntLengthLong(iTaunt);

        if (iInvalid && !iError.enabled)
        {
            iError.enabled = true;
        }

        return iInvalid;
    }

    protected override void ShowFeedback ()
    {
        // The timer and sound are skipped when the friend's score is 0.
        if (GetFriendScore() == 0)
        {
            return;
        }

        timeTrigger.OnStart();

        if (audio != null)
        {
            audio.Play();
        }
	}

	private void OnCustomCheckboxSelect ()
	{
		isCustom = true;
	}

	private void OnTemplateCheckboxSelect ()
	{
		isCustom = false;
	}

	private void OnCustomInputSelect ()
	{
		customCheckbox.isChecked = true;
		OnCustomCheckboxSelect();
	}

	private void OnTemplateInputSelect ()
	{
		templateCheckbox.isChecked = true;
		OnTemplateCheckboxSelect();
	}
	
	private void OnSubmit ()
	{
		if (CheckTaunt())
		{
			return;
		}

		string iTaunt = isCustom ? inputs[0].text : templateTaunts.selection;
		
		foreach (KeyValuePair<string, Challenge> iChallengePair in BustAFriendManager.beatChallenges)
		{
			Challenge iChallenge = iChallengePair.Value;
			iChallenge.brag = iTaunt;

			// With the Facebook box checked, the dictionary key is the send target; otherwise the
			// challenge goes in-game.
			string iTarget = facebookCheckbox.isChecked ? iChallengePair.Key : "ingame";

			ChallengeWait.SendChallenge(iChallenge, iTarget, null, ChallengeEnd);

			StartCoroutine(TGIAPI.instance.PostUpdateMessage(null, iChallenge.GUID, TGIAPI.MessageStatus.DELETED));
		}

		CheevoManager.AddPoints(CheevoType.SubmitChallenge, 1);

		inputs[0].text = string.Empty;
		SetColliders(false);
    }

    protected override void Push()
    {
        base.Push();
        challengeWait.Activate(false);
    }
}
