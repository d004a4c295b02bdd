/// <summary>
/// Drives a purchase wait panel through a fixed table of keys, each mapped in the static
/// constructor to duration and PurchaseState arrays of matching length. Each public request first
/// activates its timeout key, passing the caller's end callback, then starts a coroutine on the
/// shared singleton whose callback routes the response to the success or failure key. Reservation
/// and price lookups share the reservation keys, and serial and owned-games submissions share the
/// submission keys.
/// </summary>
public class PurchaseWait : WaitPanel<PurchaseWait.Key, PurchaseState, PurchaseWaitLinked, PurchaseWait> {
public enum Key {
        AuthenticationTimeout,
        AuthenticationSuccess,
        AuthenticationFailure,
		ReservationTimeout,
        ReservationSuccess,
        ReservationFailure,
        SubmissionTimeout,
        SubmissionSuccess,
        SubmissionFailure
    }

	static PurchaseWait() {
		float[] TIMEOUT	= { 10, 1 };
		float[] WAIT	= { 1 };
		float[] DISPLAY	= { 1.7014117e+38f };

		mStates.Add(Key.AuthenticationTimeout,	new StateData(TIMEOUT,	new PurchaseState[] { PurchaseState.AuthenticationRequest,   PurchaseState.Timeout } ));
		mStates.Add(Key.AuthenticationSuccess,	new StateData(WAIT,		new PurchaseState[] { PurchaseState.AuthenticationSuccess } ));
		mStates.Add(Key.AuthenticationFailure,	new StateData(WAIT,		new PurchaseState[] { PurchaseState.AuthenticationFailure } ));
		mStates.Add(Key.ReservationTimeout,		new StateData(TIMEOUT,	new PurchaseState[] { PurchaseState.ReservationRequest, PurchaseState.Timeout } ));
		mStates.Add(Key.ReservationSuccess,		new StateData(WAIT,		new PurchaseState[] { PurchaseState.ReservationSuccess } ));
		mStates.Add(Key.ReservationFailure,		new StateData(WAIT,		new PurchaseState[] { PurchaseState.ReservationFailure } ));
		mStates.Add(Key.SubmissionTimeout,		new StateData(TIMEOUT,	new PurchaseState[] { PurchaseState.SubmissionRequest,   PurchaseState.Timeout } ));
		mStates.Add(Key.SubmissionSuccess,		new StateData(DISPLAY,	new PurchaseState[] { PurchaseState.SubmissionSuccess } ));
		mStates.Add(Key.SubmissionFailure,		new StateData(WAIT,		new PurchaseState[] { PurchaseState.SubmissionFailure } ));
	}

	// Activate the generic panel and link it to the correct events.
	public static void Reserve(LORDATIXPurchasing.Codetype.SKU pSKU, LORDATIXResponseDelegate response = null, StateEndDelegate end = null) {
		singleton.Activate(Key.ReservationTimeout, end);
		// ConfirmReservation + response builds a multicast delegate, so the panel routing runs
		// before the caller's response; a null response leaves only ConfirmReservation.
		singleton.StartCoroutine(TGIAPI.purchasing.ActivationCodeReservation(pSKU, null, ConfirmReservation + response));
	}

	public static void SubmitSerial(string pSerialKey, LORDATIXResponseDelegate response = null, StateEndDelegate end = null) {
		singleton.Activate(Key.SubmissionTimeout, end);
		singleton.StartCoroutine(TGIAPI.instance.SerialUser(ConfirmSubmission + response, pSerialKey));
	}

	public static void Submit(LORDATIXResponseDelegate response = null, StateEndDelegate end = null) {
		singleton.Activate(Key.SubmissionTimeout, end);
		singleton.StartCoroutine(TGIAPI.instance.GetOwnedGames(ConfirmSubmission + response));
	}

	// Route an input to the target states
	private static void ConfirmReservation(object pObject) {
		Confirm(Key.ReservationSuccess, Key.ReservationFailure, pObject);
	}

	private static void ConfirmSubmission(object pObject) {
		Confirm(Key.SubmissionSuccess, Key.SubmissionFailure, pObject);
	}

	private static void Confirm(Key pSuccess, Key pFailure, object pObject) {
		// Anything that is not a ResponseObject, null included, returns here and leaves the panel
		// on whichever key was last activated, such as the timeout key.
		TGIAPI.ResponseObject returnValue = pObject as TGIAPI.ResponseObject;
		
		if (returnValue == null)
			return;

		// Enable relevant success or failure panel.
		if (returnValue.success)
			singleton.Activate(pSuccess);
		else {
			// The error keys go into LinkedWait's static errorCodes before the failure key is
			// activated, so they are already in place when that activation runs.
			LinkedWait<PurchaseState, PurchaseWaitLinked>.errorCodes = returnValue.errors.Keys;
			singleton.Activate(pFailure);
		}
	}

	public static void Authenticate(LORDATIXResponseDelegate response = null, StateEndDelegate end = null) {
		singleton.Activate(Key.AuthenticationTimeout, end);
		singleton.StartCoroutine(TGIAPI.instance.Auth(ConfirmAuth + response));
	}

	public static void GetPurchasePrice(LORDATIXResponseDelegate response = null, StateEndDelegate end = null) {
		singleton.Activate(Key.ReservationTimeout, end);
		// Price responses go through PriceResponse, which uses the same reservation success and
		// failure keys as ConfirmReservation.
		singleton.StartCoroutine(TGIAPI.purchasing.GetPurchasePrice(LORDATIXPurchasing.Codetype.SKU.BNRFULL, PriceResponse));
	}

	static void ConfirmAuth(object pObject) {
		// Unboxing requires the auth callback to pass a boxed bool; null or any other type throws
		// here.
		bool owned = (bool)pObject;

		// Only the purchased flag comes from the response; the current deluxe flag is passed back
		// unchanged.
		UnlockManager.SetIsPurchased(owned, UnlockManager.isDeluxe);

		PurchaseWidget.ChangeStates(owned);

		// AuthenticationSuccess is activated whether or not the game is owned.
		singleton.Activate(Key.AuthenticationSuccess);
	}

	static  void PriceResponse(object pObject){
		Confirm(Key.ReservationSuccess, Key.ReservationFailure, pObject);
	}
}
