/*
 * Fills one leaderboard row from a score record and highlights the row that belongs to the current
 * player.
 */
using UnityEngine;

public class LeaderboardEntry : ScrollEntry
{
	// Membe variables
	
	// Animation Setup Variables
	
	// Public
	// Editor
	[SerializeField]
	private UILabel rank;
	[SerializeField]
	private UILabel score;
	[SerializeField]
	private UITexture image;
	[SerializeField]
	private UILabel name;
	[SerializeField]
	private UILabel difficulty;
	[SerializeField]
	private UIWidget highlight;
	// - - -
	
	
	// Protected
	// - - -
	
	
	// Private
	private Material defaultMaterial;
	// - - -
	
	
	// Member Methods
	
	// Unity callbacks
	private void Awake()
	{
		// The image's starting material is kept so the row can switch back to it after showing a
		// friend's picture.
		defaultMaterial = image.material;
	}
	
	// Public
	public void Change(int pRank, TGIAPI.ScoreObject pData, bool pGlobals)
	{
		// testing whether this is the current user
		TGIAPI.PlayerInfo info = Profile.current.thePlayer;
		string userID = pData.user_ID.ToString ();
		bool isPlayer = userID == info.userID;
		
		// For example, rank 5 shows as #5.
		rank.text = string.Format("#{0}", pRank);
		score.text = Localizer.FormatScore (pData.score_value);
		highlight.alpha = isPlayer ? 1 : 0;
		if (difficulty != null)
			difficulty.text = Localizer.FormatDifficulty (pData.score_difficulty_level);
		// Global boards show the record's username. Friend boards show the player's full name, or
		// the friend's name and picture.
		if (pGlobals)
		{
			name.text = pData.username;
			image.material = defaultMaterial;
		}
		else
		{
			if (isPlayer)
			{
				name.text = info.firstname + " " + info.lastname;
				image.material = defaultMaterial;
			}
			else
			{
				// Every non-player entry on a friend board must be in friendsByID, or this lookup
				// throws.
				TGIAPI.Friend friend = BustAFriendManager.instance.friendsByID[userID];
				image.material = friend.Mat;
				name.text = friend.Name;
			}
		}
	}
	// - - -
}
