/*
 * Shows one level type's leaderboard as a scrolling list. The view can switch between friends and
 * everyone, and between the top ranks and the ranks around the player. Activating while logged in
 * resets to the everyone view and picks a level. Picking a level or pressing either toggle ends in
 * GetScores, which hides the list, updates the watermark and requests up to MAX_SIZE rows. When
 * that request answers, Populate reads the stored scores back and fills the rows.
 */
using UnityEngine;

public class LeaderboardScreen : ScrollScreen<LeaderboardEntry> {
	private const int MAX_SIZE = 100;

	//Data
	[SerializeField] UILabel globalsLabel;
	[SerializeField] UILabel relativeLabel;
	[SerializeField] UILabel watermarkLabel;
	[SerializeField] UIDraggablePanel draggablePanel;
	[SerializeField] ActivateChildrenToggle waitPanel;
	[SerializeField] DialogPanel socialConnect;
	[SerializeField] ActivateChildrenToggle loggedOutPanel;
	[SerializeField] ActivateChildrenToggle buttonsPanel;
	
	bool globals;
	bool relative;
	LevelType level;
	string globalsText;
	string  friendsText;
	string relativeText;
	string topText;
	int startIndex;

	#region Initializations
	protected override void Awake() {
		base.Awake();
		
		globalsText = Localizer.GiveText("UI_LEADERBOARD_GLOBALS");
		friendsText = Localizer.GiveText("UI_LEADERBOARD_FRIENDS");
		relativeText = Localizer.GiveText("UI_LEADERBOARD_RELATIVE");
		topText = Localizer.GiveText("UI_LEADERBOARD_TOP");
	}
	#endregion
	#region Protected Functions
	public override void Activate(bool pValue) {
		focus = pValue;
		
		base.Activate(pValue);
		
		if(pValue) {
			waitPanel.Activate(false);

			//Log in toggle
			if(loggedOutPanel != null)
				loggedOutPanel.Activate(!LoginWidget.state);
			
			//Log in toggle
			if(buttonsPanel != null)
				buttonsPanel.Activate(LoginWidget.state);
			
			if(LoginWidget.state) {
				globals = true;
				// Each label names the view a press switches to, so the everyone view shows the
				// friends text.
				globalsLabel.text = globals ? friendsText : globalsText;
				relativeLabel.text = relative ? topText : relativeText;

				OnSelect();
			}
		}
	}
	
	protected virtual void OnSelect() {
		OnSelect(LevelManager.currentLevelType);
	}
	
	protected void OnSelect(int pIndex) {
		OnSelect((LevelType)pIndex);
	}
	
	protected void OnSelect(LevelType pLevel) {
		level = pLevel;
		GetScores();
	}

	void OnGlobalToggle() {
		// Switching views needs a linked social account. Without one, the connect dialog opens and
		// the current view stays as it is.
		if(socialConnect !=null && !SocialWidget.IsAnySocialLinked())
			socialConnect.OnActivate();
		else {
			globals = !globals;
			globalsLabel.text = globals ? friendsText : globalsText;
			GetScores();
		}
	}

	void OnRelativeToggle() {
		relative = !relative;
		relativeLabel.text = relative ? topText : relativeText;
		GetScores();
	}
	
	void ChangeWatermark() {
		if(watermarkLabel != null) {
			// Builds keys such as UI_LEADERBOARD_GLOBALSRELATIVE or UI_LEADERBOARD_FRIENDSTOP from
			// the two view flags.
			string key = "UI_LEADERBOARD_";
			
			//Add globals text
			key += globals ? "GLOBALS" : "FRIENDS";
			
			//Add relative text
			key += relative ? "RELATIVE" : "TOP";
			
			watermarkLabel.text = Localizer.GiveText(key);
		}
	}
	
	void GetScores() {
		HideList();
		ChangeWatermark();
		
		TGIAPI.LeaderboardObject leaderBoard = BustAFriendManager.GetLeaderboard(level);
		
		// With no leaderboard for the level, nothing is requested and the list stays hidden.
		if(leaderBoard==null) {
			print("this is bad");
			return;
		}

		int userRank = leaderBoard.user_rank;
		
		// In relative view of everyone the fetch window starts 50 ranks above the player, e.g. rank
		// 120 gives offset 69; ranks up to 50, and friends (the rank is everyone's), start at 0.
		startIndex = (relative && globals && userRank > 50) ? (userRank - 1) - 50 : 0;
		
		// Populate is the response callback. It ignores the object it is passed and reads the
		// stored scores for the level instead.
		LeaderboardWait.GetScores(level, relative, globals, startIndex, MAX_SIZE, Populate);
	}
	
	protected virtual void Populate(object pObject) {
		LORDATIXLeaderboards.LeaderboardsStorage leaderboard = BustAFriendManager.GetScores(level);
		
		bool success = leaderboard!=null;
		
		if(success) {
			
			var scores = leaderboard.GetScores(relative, globals);
			
			// The number of returned scores sets length, which CreateList uses and which divides
			// the scroll position below.
			this.length = scores.Count;
			
			CreateList();
			
			for(int i = 0; i < list.Count; i++) {
				bool isActive = i < scores.Count;
				
				list[i].gameObject.SetActiveRecursively(isActive);
				
				if(isActive) {
					// The shown rank adds the fetch offset, so with startIndex 69 the first row
					// shows rank 70.
					list[i].Change(startIndex + i + 1, scores[i], globals);
				}
			}
			
			//Move grid
			if(grid != null)
				grid.repositionNow = true;
			
			draggablePanel.recalculateBounds = true;
			
			//Move scroll bar to the player's row among those fetched
			scrollBar.scrollValue = relative ? scores.FindIndex(s => s.user_ID.ToString() == Profile.current.thePlayer.userID) / (float)length : 0;
		}
	}
	#endregion
}
