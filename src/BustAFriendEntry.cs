/*
 * Shows one received challenge in a scroll row and, when continued, starts that challenge's level.
 * Change fills in the sender, world, score, difficulty and taunt, and keeps the challenge.
 * OnContinue later uses the kept challenge to check that the world is unlocked, update the
 * challenge through BustAFriendManager, set the opponent and difficulty, and load the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class BustAFriendEntry : ScrollEntry
{
	// Member Variables
	
	// Animation Setup Variables
	
	// Public
	// Editor
	[SerializeField]
	private UITexture image;
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UILabel scoreLabel;
	[SerializeField]
	private UILabel worldLabel;
	[SerializeField]
	private UILabel difficultyLabel;
	[SerializeField]
	private UILabel tauntLabel;
	[SerializeField]
	private PurchasePopup challengeRestriction;
	[SerializeField]
	private GameObject newChallengePanel;
	// - - -
	
	
	// Protected
	// - - -
	
	
	// Private
	private TGIAPI.Challenge challenge;
	// - - -
	
	
	
	// Member Methods
	
	// Public
	public void Change (TGIAPI.Challenge pChallenge)
	{
		challenge = pChallenge;
		Dictionary<string, TGIAPI.Friend> friendsByID = BustAFriendManager.instance.friendsByID;
		
		// Known friends get their picture and their first and last name on two lines; anyone else
		// falls back to GetUsername, and the image is left as it was.
		if (friendsByID.ContainsKey (challenge.fromuser))
		{
			TGIAPI.Friend friend = friendsByID[challenge.fromuser];
			image.material = friend.Mat;
			nameLabel.text = Localizer.FormatUsername (friend.FirstName);
			nameLabel.text += "\n";
			nameLabel.text += Localizer.FormatUsername (friend.LastName);
		}
		else
		{
			nameLabel.text = BustAFriendScreen.GetUsername (challenge);
		}
		
		LevelType world = (LevelType)challenge.world;
		worldLabel.text = Localizer.FormatLevel (world);
		float score = challenge.score;
		scoreLabel.text = Localizer.FormatScore (score);
		difficultyLabel.text = Localizer.FormatDifficulty (challenge.difficulty);
		tauntLabel.text = GetTaunt (challenge.brag);
		
		// show the new challenge widget because we haven't seen this thing yet.
		bool activeness = !(challenge.status == TGIAPI.MessageStatus.READ);
		newChallengePanel.SetActiveRecursively (activeness);
	}
	// - - -
	
	
	// Editor
	// - - -
	
	
	// Protected
	// - - -
	
	
	// Private
	private string GetTaunt (string pTaunt)
	{
		// An empty or overlong taunt shows a red error text in place of the message; a valid one
		// is wrapped in quotes.
		if (string.IsNullOrEmpty (pTaunt))
		{
			return "[FF0000]Error: No message sent.[-]";
		}
		if (BustAFriendManager.IsTauntLengthLong(pTaunt))
		{
			//message too long
			return "[FF0000]Error: Message too long.[-]";
		}
		return "\"" + pTaunt + "\"";
	}
	
	private void OnContinue()
	{
		LevelManager.mode = GameMode.BustAFriend;
		LevelType levelType = (LevelType)challenge.world;
		bool isUnlocked = UnlockManager.IsUnlocked(levelType, LevelManager.mode);
		
		// A locked world only shows the purchase popup; otherwise UpdateChallenges receives this
		// component's StartCoroutine to run its request.
		if (isUnlocked == false)
		{
			// If the world is not unlocked, then we tell the player to buy the game.
			challengeRestriction.OnActivate(PurchasePopup.Type.LockedChallenge);
		}
		else
		{
			//unlocked
			BustAFriendManager.UpdateChallenges(StartCoroutine, challenge.GUID);
			// The selected-friend list is reset so it holds only the sender and the challenge
			// score before the level loads.
			BustAFriendManager.ClearSelectedFriends();
			BustAFriendManager.AddSelectedFriend(challenge.fromuser, challenge.score);
			Profile.current.difficulty = challenge.difficulty;
			LevelManager.GotoLevel(levelType);
		}
	}
	// - - -
}
