/*
 * Lets the player pick a difficulty with three checkboxes and keeps the checkboxes in step with
 * the stored state through LinkedWidget.
 */
using UnityEngine;

public class DifficultyPanel : LinkedWidget<int, DifficultyPanel>
{
	// Member Variables
	
	// Public
	// Editor
	[SerializeField]
	private UICheckbox[] checkboxes = new UICheckbox[3];
	// - - -
	
	
	// Protected
	// - - -
	
	
	// Private
	bool isClicked = false;
	// - - -
	
	
	// Member Methods
	
	// Public
	
	
	// Editor
	// - - -

	// Protected
	override protected void Awake()
	{
		base.Awake();
		for (int i = 0; i < checkboxes.Length; ++i)
		{
			// Checkbox i is labelled for, and later checked for, difficulty value i, so the
			// checkbox order must follow the difficulty values.
			var label = checkboxes[i].GetComponentInChildren<UILabel>();
			label.text = Localizer.FormatDifficulty (i);
		}
		state = Profile.current.difficulty;
		ChangeState();
	}
	
	override protected void ChangeState()
	{
		// A click sets isClicked, so this one call leaves the checkboxes as they are; the flag is
		// cleared either way.
		if (!isClicked)
		{
			for (int i = 0; i < checkboxes.Length; ++i)
			{
				bool isState = i == state;
				checkboxes[i].isChecked = isState;
			}
		}
		isClicked = false;
	}
	
	
	// Private
	private void OnEasySelected()
	{
		SelectedValue (Profile.DifficultyLevel.Easy);
	}
	private void OnHardSelected()
	{
		SelectedValue (Profile.DifficultyLevel.Hard);
	}
	private void OnInsaneSelected()
	{
		SelectedValue (Profile.DifficultyLevel.Insane);
	}
	private void SelectedValue (int pValue)
	{
		Profile.current.difficulty = pValue;
		isClicked = true;
		ChangeStates(pValue);
	}
	
	// - - -
}
