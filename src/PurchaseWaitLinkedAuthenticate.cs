/*
 * Shows a localized message on one label for each purchase state, with error text for failures and
 * any unlisted state. When submission succeeds it starts authentication and passes
 * AuthenticateEnd, so the top dialog is deactivated when that authentication's state ends.
 */
using UnityEngine;

public class PurchaseWaitLinkedAuthenticate : LinkedWait<PurchaseState, PurchaseWaitLinked> {
	[SerializeField] UILabel label;
	[SerializeField] PurchasePopup purchasePopup;

	protected override void ChangeState() {
		switch (state) {
			case PurchaseState.Timeout:
				label.text = Localizer.GiveText("UI_NETWORK_FAILEDSERVERCONNECT");
				break;
			case PurchaseState.SubmissionSuccess:
				// The label is not changed in this case, so it keeps the text of the previous
				// state.
				PurchaseWait.Authenticate(null, AuthenticateEnd);
				break;
			case PurchaseState.SubmissionRequest:
				label.text = Localizer.GiveText("UI_NETWORK_VALIDATINGSERIAL");
				break;
			case PurchaseState.AuthenticationSuccess:
				label.text = Localizer.GiveText("UI_PURCHASE_WAIT_AUTHENTICATIONSUCCESS");
				break;
			case PurchaseState.AuthenticationRequest:
				label.text = Localizer.GiveText("UI_PURCHASE_WAIT_AUTHENTICATIONREQUEST");
				break;
			case PurchaseState.ReservationSuccess:
				label.text = Localizer.GiveText("UI_PURCHASE_WAIT_RESERVATIONSUCCESS");
				break;
			case PurchaseState.ReservationRequest:
				label.text = Localizer.GiveText("UI_PURCHASE_WAIT_RESERVATIONREQUEST");
				break;
			default:
				label.text = GetErrors();
				break;
		}
	}

	void AuthenticateEnd() {
		DialogPanel.top.OnDeactivate();
	}
}
