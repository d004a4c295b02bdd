/*
 * Singleton friend picker that builds a name tree of the current friends, pools one entry per
 * friend and lays the shown entries out in columnCount columns. Search text filters the tree, and
 * each fill resets the cursor and scroll position. Clicking an entry records it, moves a fading-in
 * cursor onto it and turns on the continue button; SelectFriends then hands that friend to
 * BustAFriendManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectFriendScreen : ScrollScreen<SelectFriendEntry> {
    static SelectFriendScreen singleton;
	[SerializeField]	float			rowSpacing;
	[SerializeField]	float			columnSpacing;
	[SerializeField]	int				columnCount = 3;
	[SerializeField]	UIWidget		selectCursor;
	[SerializeField]	UIInput			searchBar;
	[SerializeField]	ActivateChildrenToggle continueButton;
	[SerializeField]	ActivateChildrenToggle idlePanel;
	bool					visible;
	SelectFriendEntry selectedEntry;
	StringPermutationTree<TGIAPI.Friend> friendTree = new StringPermutationTree<TGIAPI.Friend>();

	// Static Functions
	public static void Populate() {
		singleton.CreateList();
	}

	public static void Select(SelectFriendEntry pEntry) {
		singleton.SelectInternal(pEntry);
	}

	protected override void Awake() {
		// Only the first instance runs base.Awake and so builds the list; later instances destroy
		// their GameObject.
		if (singleton == null) {
			singleton = this;
			base.Awake();
        }
		else
			Destroy(gameObject);
	}

	// Instance Functions
	void OnSearchEnter() {
		OnSearch();
		// The list stays filtered after the text is cleared, until the next search or activation.
		searchBar.text = string.Empty;
	}

	void OnSearch(){
		FillList(searchBar.text);
	}

	void CreateTree() {
		List<TGIAPI.Friend> friends = BustAFriendManager.instance.friends;
		friendTree = new StringPermutationTree<TGIAPI.Friend>();
		for (int i = 0; i < friends.Count; i++) {
			TGIAPI.Friend friend = friends[i];
			friendTree.Add(friend.Name, friend, false);
		}
	}

	protected override void CreateList() {
		// With no login or no friends nothing is rebuilt, and the pool stays as it was.
		if(!LoginWidget.state || BustAFriendManager.instance.friends.Count == 0)
			return;

		CreateTree();
		// The pool never shrinks, so after friends are removed the list can hold more entries than
		// friends; FillList hides the extra ones.
		length = BustAFriendManager.instance.friends.Count;
		base.CreateList();
		FillList();
	}

	Vector3 GetPosition(int pIndex) {
		// With columnCount 3, index 4 gives row 1, column 1, so the position is (columnSpacing,
		// -rowSpacing, -1); columnCount must be nonzero.
		int row = pIndex/columnCount;
		int col = pIndex%columnCount;
		
		float y = -row * rowSpacing;
		float x = col * columnSpacing;
		
		return new Vector3(x, y, -1.0f);
	}

	public override void Activate(bool pValue) {
		searchBar.text	= string.Empty;
		// visible is set first because FillList uses it to decide whether entries are shown.
		visible = pValue;
		base.Activate(pValue);

		if (pValue) {
			FillList();
			selectCursor.enabled = false;
		}
	}

	void FillList(string name = null) {
		List<TGIAPI.Friend> friends = string.IsNullOrEmpty(name) ? friendTree.GetDataInChildren() : friendTree.GetDataInChildren(name, false);
		
		for (int i = 0; i < list.Count; i++) {
			bool active = i < friends.Count;
			list[i].gameObject.SetActiveRecursively(visible && active);
			if (i < friends.Count) {
				list[i].transform.localPosition = GetPosition(i);
				list[i].Change(friends[i]);
			}
		}

		selectCursor.transform.localPosition = Vector3.zero;
		selectCursor.enabled = false;
		if(visible)
			continueButton.Activate(false);

		scrollBar.scrollValue = 0;

		// scrollStep grows as results shrink: 20 friends give 0.5, and an empty result keeps the
		// previous step.
		if (friends.Count != 0)
			scrollStep = 10.0f/friends.Count;
	}

	void SelectInternal(SelectFriendEntry pEntry) {
		selectedEntry = pEntry;
		print("Selected Friend ID: " + selectedEntry.friend.ID);
		continueButton.Activate(true);

		if(idlePanel != null)
			idlePanel.Activate(false);

		selectCursor.enabled = true;
		selectCursor.alpha = 0;
		TweenAlpha.Begin(selectCursor.gameObject, 0.2f, 1.0f);
		selectCursor.transform.localPosition = selectedEntry.transform.localPosition;
	}
	
	public void SelectFriends() {
		BustAFriendManager.ClearSelectedFriends();
		// Requires a prior selection; with none, selectedEntry is null and this throws.
		BustAFriendManager.AddSelectedFriend(selectedEntry.friend, 0);
	}

	void OnPopulate() {
		CreateList();
    }
	
	void OnRestart() {
		SelectFriends();
		searchBar.text = string.Empty;
	}
}
