/*
 * Picks the level from the selected tab; the tab collection is active only while logged in.
 */
using UnityEngine;

public class LeaderboardScreenMain : LeaderboardScreen {
	[SerializeField] TabCollection tabCollection;

	public override void Activate (bool pValue) {
		base.Activate (pValue);

		if(pValue)
			tabCollection.Activate(LoginWidget.state);
	}

	protected override void OnSelect() {
		OnSelect(tabCollection.index);
	}
}
