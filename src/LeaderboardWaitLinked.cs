/*
 * Puts the text for each leaderboard wait state on a label. On an interrupt it turns off the
 * toggle that Awake finds on the same object. Any state without its own case, such as the failure
 * states, falls to the default and shows the stored error codes.
 */
using UnityEngine;

public class LeaderboardWaitLinked : LinkedWait<LeaderboardState, LeaderboardWaitLinked> {
	[SerializeField] UILabel label;
	protected ActivateChildrenToggle toggle;
	protected override void Awake() {
		base.Awake();
		
		// The toggle must sit on this same GameObject, or an Interrupt state has nothing to turn
		// off.
		toggle = gameObject.GetComponent<ActivateChildrenToggle>();
	}
	
	protected override void ChangeState() {
		
		switch(state) {
		case LeaderboardState.Interrupt:
			toggle.Activate(false);
			break;
		
		case LeaderboardState.Timeout:
			label.text = Localizer.GiveText("UI_MAINMENU_WAIT_TIMEOUT");
			break;
		//Boards Requests
		case LeaderboardState.BoardsRequest:
			label.text = Localizer.GiveText("UI_LEADERBOARD_WAIT_BOARDRETRIEVE");
			break;
		
		case LeaderboardState.BoardsSuccess:
			label.text = Localizer.GiveText("UI_LEADERBOARD_WAIT_BOARDSUCCESSFUL");
			break;
			
		//Score receive requests
		case LeaderboardState.ReceiveRequest:
			label.text = Localizer.GiveText("UI_LEADERBOARD_WAIT_RECEIVERETRIEVE");
			break;
		
		case LeaderboardState.ReceiveSuccess:
			label.text = Localizer.GiveText("UI_LEADERBOARD_WAIT_RECEIVESUCCESSFUL");
			break;
			
		//Score send requests
		case LeaderboardState.SendRequest:
			label.text = Localizer.GiveText("UI_LEADERBOARD_WAIT_SENDRETRIEVE");
			break;
		
		case LeaderboardState.SendSuccess:
			label.text = Localizer.GiveText("UI_LEADERBOARD_WAIT_SENDSUCCESSFUL");
			break;
		
		default:
			label.text = GetErrors();
			break;
		}
	}
}
