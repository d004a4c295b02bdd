/*
 * Opens the leaderboard screen when logged in, and the login form otherwise.
 */
using UnityEngine;

public class OpenLeaderboards : MonoBehaviour {
	[SerializeField] LoginForm loginForm;
	[SerializeField] LeaderboardScreen leaderboardScreen;

	void OnOpenLeaderboard() {
		if(!LoginWidget.state) {
			loginForm.OnActivate();
		} else {
			leaderboardScreen.OnActivate();
		}
	}
}
