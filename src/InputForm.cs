/*
 * Base for dialog forms whose inputs and error labels are parallel arrays, with index i of one
 * matching index i of the other. Each Check method returns true on an error and turns on that
 * field's label. The username, email and password checks also set the label text for the empty
 * case, so a later CheckIfEmpty shows a missing-entry message on the same label.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

[RequireComponent (typeof (ColliderToggle))]
public class InputForm : DialogPanelWithFadeout
{
	// Member Variables
	
	// Static
	private static Regex		emailValidator;
	// - - -
	
	
	// Editor
	[SerializeField]
	protected UIInput[] inputs;
	[SerializeField]
	protected UILabel[] errors;
	// - - -
	
	
	// Member Methods
	
	// Static
	public static bool ValidateEmail(string pEmail)
	{
		// The regex is built on first use and then reused.
		if (null == emailValidator)
		{	
				emailValidator = new Regex ("^([\\w\\.\\-]+)@([\\w\\-\\.]+)((\\.(\\w){2,})+)$");
		}
		
		return !(emailValidator.IsMatch (pEmail));
	}
	
	protected static bool IsGuest (string pUsername)
	{
		// The check ignores case: any username containing the guest marker counts as a guest.
		return pUsername.ToLower().Contains ("JaldaNixGuest".ToLower 
		());
	}
	
	protected static bool IsPurchasable (string pSerial)
	{
		string username = Profile.current.thePlayer.username;
		return LoginWidget.state
			&& !IsGuest (username)
			&& !string.IsNullOrEmpty (pSerial);
	}
	// - - -
	
	
	// Unity Callbacks
	protected override void Awake()
	{
		base.Awake ();
		
		// Every index-based check below relies on the two arrays having the same length.
		if (inputs.Length != errors.Length)
			throw new Exception ("Lengths of input labels and errors not the same.");
		
	}
	
	public override void Activate(bool pValue)
	{
		base.Activate(pValue);
		for (int i = 0; i < errors.Length; ++i)
		{
			if (errors[i] != null)
				errors[i].enabled = false;
		}
	}
	// - - -
	
	
	// Protected
	protected bool CheckIfEmpty (int pIndex, bool pShow = true)
	{
		// A missing input counts as filled, and its error label is left untouched.
		if (inputs[pIndex] == null)
			return false;
		
		string text = inputs[pIndex].text;
		UILabel error = errors[pIndex];
		bool isEmpty = string.IsNullOrEmpty (text);
		if (pShow && isEmpty && !error.enabled)
			error.enabled = true;
		
		return isEmpty;
	}
	
	protected bool CheckIfAnyEmptyRange (int start, int count, bool pShow = true)
	{
		bool anyEmpty = false;
		// Using |= keeps evaluating every field, so each empty one shows its label.
		for (int i = 0; i < count; ++i)
			anyEmpty |= CheckIfEmpty (start + i, pShow);
		return anyEmpty;
	}
	
	protected bool CheckIfAllEmptyRange (int start, int count, bool pShow = true)
	{
		bool allEmpty = true;
		// Using &= also visits every field, so labels still show for all empty ones even after a
		// filled one is found.
		for (int i = 0; i < count; ++i)
			allEmpty &= CheckIfEmpty (start + i, pShow);
		return allEmpty;
	}
	
	protected bool CheckIfAnyEmpty (bool pShow = true)
	{
		return CheckIfAnyEmptyRange (0, errors.Length, pShow);
	}
	
	protected bool CheckIfAllEmpty (bool pShow = true)
	{
		return CheckIfAllEmptyRange (0, errors.Length, pShow);
	}
	
	protected void SetEmptyRange (int start, int count)
	{
		for (int i = 0; i < count; ++i)
		{
			if (inputs[start + i] != null)
				inputs[start + i].text = string.Empty;
		}
	}
	
	protected void SetEmpty ()
	{
		SetEmptyRange (0, errors.Length);
	}
	
	protected void ClearErrors()
	{
		for (int i = 0; i < errors.Length; ++i)
		{
			if (errors[i] != null)
				errors[i].enabled = false;
		}
	}
	
	protected bool CheckMatch (int pIndex, int pConfirmationIndex, string noEntry)
	{
		UILabel error = errors[pConfirmationIndex];
		string confirmationText = inputs[pConfirmationIndex].text;
		bool notEmpty = !string.IsNullOrEmpty (confirmationText);
		// An empty confirmation is not a mismatch; it is left for the empty check, with noEntry as
		// its label text.
		bool mismatch = notEmpty && inputs[pIndex].text != confirmationText;
		string text = mismatch ? "UI_MAINMENU_DOESNOTMATCH" : noEntry;
		error.text = Localizer.GiveText (text);
		if (mismatch)
		{
			// A mismatch clears the confirmation box, so it has to be typed again.
			inputs[pConfirmationIndex].text = string.Empty;
			error.enabled = true;
		}
		return mismatch;
	}
	
	protected bool CheckUsername (int pIndex)
	{
		string username = inputs[pIndex].text;
		UILabel error = errors[pIndex];
		bool isGuest = IsGuest (username);
		string text = isGuest ? "UI_MAINMENU_INVALIDUSERNAME" : "UI_MAINMENU_NOUSERNAME";
		error.text = Localizer.GiveText (text);
		if (isGuest && !error.enabled)
			error.enabled = true;
		return isGuest;
	}
	
	protected bool CheckEmail(int pIndex)
	{
		string email = inputs[pIndex].text;
		UILabel error = errors[pIndex];
		bool notEmpty = !string.IsNullOrEmpty(email);
		bool invalid = notEmpty && ValidateEmail (email);
		string text = invalid ? "UI_MAINMENU_INVALIDEMAIL" : "UI_MAINMENU_NOEMAIL";
		error.text = Localizer.GiveText (text);
		if (invalid && !error.enabled)
			error.enabled = true;
		return invalid;
	}
	
	protected bool CheckPassword(int pIndex)
	{
		int length = inputs[pIndex].text.Length;
		UILabel error = errors[pIndex];
		bool notEmpty = length != 0;
		// Accepts 5 to 42 characters: 4 or 43 fail, and 0 is left for the empty check.
		bool invalid = notEmpty && (length < 5 || length > 42);
		string text = invalid ? "UI_MAINMENU_INVALIDPASSWORD" : "UI_MAINMENU_NOPASSWORD";
		error.text = Localizer.GiveText (text);
		if (invalid && !error.enabled)
			error.enabled = true;
		return invalid;
	}
	// - - - 
	
	// Callbacks
	protected delegate bool CheckDelegate (int pIndex);
	// - - -
}
