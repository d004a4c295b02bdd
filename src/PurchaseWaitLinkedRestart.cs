/*
 * Shows purchase progress on the other panel's label until submission succeeds, then swaps to a
 * success panel with a five-second countdown whose end restarts the level through LevelManager.
 */
using System;
using UnityEngine;

public class PurchaseWaitLinkedRestart : PurchaseWaitLinked  {
    [SerializeField] DialogPanelWithFadeout successPanel;
	[SerializeField] ActivateChildrenToggle otherPanel;
	[SerializeField] UILabel successLabel;
	[SerializeField] UILabel otherLabel;
	TimeTrigger timeTrigger;

	protected override void Awake() {
		base.Awake();
		// The trigger is added disabled and is only started on SubmissionSuccess; its per-tick
		// callback updates the countdown text and its end callback restarts the level.
		timeTrigger = gameObject.AddComponent<TimeTrigger>();
		timeTrigger.enabled = false;
		timeTrigger.duration = 5;
		timeTrigger.timeUpdated = OnUpdate;
		timeTrigger.timeTriggered = OnRestart;
	}

	protected override void ChangeState() {
		// Submission success and every authentication state, failure included, count as success
		// here, which keeps the other panel hidden.
		bool success = state == PurchaseState.SubmissionSuccess ||
						state == PurchaseState.AuthenticationRequest ||
						state == PurchaseState.AuthenticationSuccess ||
						state == PurchaseState.AuthenticationFailure;

		otherPanel.Activate(!success);

		switch (state) {
			case PurchaseState.Timeout:
				otherLabel.text = Localizer.GiveText("UI_NETWORK_FAILEDSERVERCONNECT");
				break;
			case PurchaseState.SubmissionSuccess:
				successPanel.OnActivate();
				timeTrigger.OnStart();
				break;
			case PurchaseState.SubmissionRequest:
				otherLabel.text = Localizer.GiveText("UI_NETWORK_VALIDATINGSERIAL");
				break;
			case PurchaseState.AuthenticationSuccess:
				otherLabel.text = Localizer.GiveText("UI_PURCHASE_WAIT_AUTHENTICATIONSUCCESS");
				break;
			case PurchaseState.AuthenticationRequest:
				otherLabel.text = Localizer.GiveText("UI_PURCHASE_WAIT_AUTHENTICATIONREQUEST");
				break;
			case PurchaseState.ReservationSuccess:
				otherLabel.text = Localizer.GiveText("UI_PURCHASE_WAIT_RESERVATIONSUCCESS");
				break;
			case PurchaseState.ReservationRequest:
				otherLabel.text = Localizer.GiveText("UI_PURCHASE_WAIT_RESERVATIONREQUEST");
				break;
			default:
				otherLabel.text = GetErrors();
				break;
		}
	}

	void OnUpdate(float pTimeElapsed) {
		// Rounding up shows whole seconds left: with duration 5 and 1.2 seconds elapsed, Ceil(3.8)
		// gives 4, which replaces the `x token.
		float time = Mathf.Ceil(timeTrigger.duration - pTimeElapsed);
		string times = Convert.ToString((int)time);
		string success = Localizer.GiveText("UI_NETWORK_GAMESUCCESSRESTART");
		successLabel.text = Localizer.ReplaceTokens(success, "`x", times);
	}

	/// <summary>
	/// Hides both the success panel and the other panel.
	/// </summary>
	protected void OnDeactivate() {
		successPanel.Activate(false);
		otherPanel.Activate(false);
	}

	void OnRestart() {
		LevelManager.Restart();
	}
}
