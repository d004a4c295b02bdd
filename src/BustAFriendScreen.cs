/*
 * Lists received challenges so they can be searched by sender name and sorted by column. Activate
 * sizes the entry list to the challenge count, and ActivateDerived rebuilds a name tree of
 * challenges and fills the list. Search and sort both go through FillList, which gets matches from
 * the tree, sorts them with the shared comparer and shows one entry per match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BustAFriendScreen : ScrollScreen<BustAFriendEntry>
{
	// Member Variables
	
	private enum SortType { FriendName, World, Score, Difficulty, Vengeance }
	
	// Animation Setup Variables
	
	// Public
	// Editor
	[SerializeField]
	private UIInput searchBar;
	// - - -
	
	
	// Protected
	// - - -
	
	
	// Private
	private StringPermutationTree<TGIAPI.Challenge> challengeTree;
	/// <summary>
	/// The comparer is kept between sorts so that a second click on the same column can flip the
	/// order.
	/// </summary>
	private ChallengeComparer comparer = new ChallengeComparer();
	
	private class ChallengeComparer : IComparer<TGIAPI.Challenge>
	{
		public SortType type;
		public int ascending = 1;
		// The shown name of each challenge's sender, as CreateTree finds it.
		public Dictionary<TGIAPI.Challenge, string> names = new Dictionary<TGIAPI.Challenge, string>();
		
		public ChallengeComparer (SortType pType = SortType.Vengeance) { type = pType; }
		
		/// <summary>
		/// Returns the difference of the chosen field times ascending, so -1 reverses any order.
		/// FriendName compares names ignoring case and needs every challenge to be in names.
		/// </summary>
		public int Compare (TGIAPI.Challenge first, TGIAPI.Challenge second)
		{
			switch (type)
			{
			case SortType.FriendName:
				return ascending * string.Compare(names[first], names[second], System.StringComparison.OrdinalIgnoreCase);
			case SortType.World:
				return ascending * (first.world - second.world);
			case SortType.Score:
				return ascending * (first.score - second.score);
			case SortType.Difficulty:
				return ascending * (first.difficulty - second.difficulty);
			case SortType.Vengeance:
				// Vengeance orders challenges by the numeric value of their message status.
				return ascending * ((int)first.status - (int)second.status);
			default:
				throw new System.Exception ("Could not parse sorting type");
			}
		}
	}
	// - - -
	
	
	
	// Member Methods
	
	// Public
	public static string GetUsername(TGIAPI.Challenge pChallenge)
	{
		// if the username is available, we'll use that
		if (!string.IsNullOrEmpty (pChallenge.username))
			return pChallenge.username;
		
		// otherwise, save some space by printing user id
		string format = Localizer.GiveText ("UI_MISC_USER_ID");
		return Localizer.ReplaceTokens (format, "`x", pChallenge.fromuser);
	}
	// - - -
	
	
	// Editor
	private void OnSort(int pType)
	{	
		SortType sorting = (SortType)pType;
		
		// Choosing the same column again flips the direction, so ascending 1 becomes -1; a new
		// column starts at 1.
		if (comparer.type == sorting)
			comparer.ascending *= -1;
		else
			comparer.ascending = 1;
		
		comparer.type = sorting;
		
		// Re-fill list with current search name
		OnSearch();
	}
	private void OnSearchEnter()
	{
		OnSearch();
		// The search text is cleared only after the list has been filled with it.
		searchBar.text = string.Empty;
	}
	private void OnSearch()
	{
		FillList(true, searchBar.text);
	}
	// - - -
	
	
	// Protected
	public override void Activate (bool pValue)
	{
		// Always call from login screen
		focus = pValue;
	
		searchBar.text = string.Empty;
		
		// The entry count follows the number of received challenges, so FillList, which fills only
		// list.Count entries, has room to show them all.
		length = BustAFriendManager.receivedChallenges.Count;
		CreateList();
		
		base.Activate(pValue);
	}
	
	protected override void ActivateDerived(bool pValue)
	{
		CreateTree ();
		FillList (pValue);
	}
	// - - -
	
	
	// Private
	private void CreateTree()
	{
		challengeTree = new StringPermutationTree<TGIAPI.Challenge> ();
		Dictionary<string, TGIAPI.Challenge> challenges = BustAFriendManager.receivedChallenges;
		Dictionary<string, TGIAPI.Friend> names = BustAFriendManager.instance.friendsByID;
		comparer.names.Clear();
		
		// add all challenges to the permutation tree by name
		foreach (var value in challenges.Values)
		{
			// Challenges with no sender are left out of both the tree and the name lookup, so they
			// never appear.
			if (value.fromuser != null)
			{
				string name = string.Empty; 
				// A friend's name takes precedence over the challenge's own username or user id.
				if (names.ContainsKey (value.fromuser))
					name = names[value.fromuser].Name;
				else
					name = GetUsername(value);
				
				challengeTree.Add(name, value, false);
				comparer.names[value] = name;
			}
		}
	}
	
	private void FillList(bool pValue, string name = null)
	{
		List<TGIAPI.Challenge> challenges = string.IsNullOrEmpty (name)
			? challengeTree.GetDataInChildren()
			: challengeTree.GetDataInChildren(name);
		
		challenges.Sort(comparer);
		for (int i = 0; i < list.Count; ++i)
		{
			// Entries beyond the match count are hidden. For example, 8 entries and 3 matches show
			// entries 0 to 2 and hide 3 to 7. When pValue is false, every entry is hidden.
			bool is_working = i < challenges.Count;
			list[i].gameObject.SetActiveRecursively(pValue && is_working);
			if (is_working)
				list[i].Change(challenges[i]);
		}
	}
	// - - -
}
