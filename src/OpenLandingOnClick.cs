/*
 * In Awake, sets the inherited URL to the purchase URL from PlayerConfig.
 */
using UnityEngine;

public class OpenLandingOnClick : OpenURLOnClick {
	void Awake() {
		URL = PlayerConfig.data.purchaseURL;
	}
}
