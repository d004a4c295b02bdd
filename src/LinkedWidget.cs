using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A widget linked to every other widget of the same StateType and TagType: they share one static
/// state, and ChangeStates sets it and has each live widget show it. TagType only tells the groups
/// apart, so LinkedWidget<bool,LoginWidget> and LinkedWidget<bool,PurchaseWidget> keep separate
/// states. A widget joins the group in Awake and leaves it in OnDestroy; it does not show the state
/// when it wakes, so subclasses that need that call ChangeState themselves.
/// </summary>
public abstract class LinkedWidget<StateType, TagType> : MonoBehaviour
{
	/// <summary>
	/// The state last set for this group; state reads and writes it.
	/// </summary>
	protected static StateType lastValue;

	/// <summary>
	/// The widgets of this group that have woken and not been destroyed, active or not.
	/// </summary>
	protected static List<LinkedWidget<StateType, TagType>> mWidgets = new List<LinkedWidget<StateType, TagType>>();

	/// <summary>
	/// Setting it changes no widget; ChangeStates sets it and updates them.
	/// </summary>
	public static StateType state
	{
		get { return lastValue; }
		set { lastValue = value; }
	}

	public static void ChangeStates(StateType pState)
	{
		state = pState;
		RefreshState();
	}

	/// <summary>
	/// Has every widget of the group show the current state again, including widgets on inactive
	/// objects.
	/// </summary>
	public static void RefreshState()
	{
		// By index, since a widget's change can wake new widgets, which join the list.
		for (int i = 0; i < mWidgets.Count; i++)
		{
			mWidgets[i].ChangeState();
		}
	}

	protected virtual void Awake()
	{
		mWidgets.Add(this);
	}

	protected virtual void OnDestroy()
	{
		mWidgets.Remove(this);
	}

	/// <summary>
	/// Shows the group's current state, read from state.
	/// </summary>
	protected abstract void ChangeState();
}
