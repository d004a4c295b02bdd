/*
 * Locks the Orbit quest entry until the game is purchased and that quest is unlocked, and the
 * label names the missing requirement. The button collider is set from the purchase state before
 * the base lock sets the child colliders.
 */
using UnityEngine;

public class SpaceLock : DemoVersionLock {
	[SerializeField] UILabel label;
	[SerializeField] BoxCollider buttonCollider;

	protected override void ChangeState () {
		if(PurchaseWidget.state) {

			// Once purchased, only the quest unlock is left, so the label shows the quest text
			// only while that is missing.
			bool t_Lock = !IsUnlocked();

			if(t_Lock) {
				LocalizedFontSet.Process(label);
				label.text = Localizer.GiveText("UI_MISC_SURVIVALQUESTUNLOCK");
			}

			Lock(t_Lock);
		} else {
			LocalizedFontSet.Process(label);
			label.text = Localizer.GiveText("UI_MISC_PURCHASEUNLOCK");

			Lock(true);
		}
	}

	public override void Lock(bool pValue) {
		buttonCollider.enabled = !PurchaseWidget.state;
			
		base.Lock(pValue);
	}

	protected override bool IsUnlocked() {
		bool unlocked = UnlockManager.IsUnlocked(LevelType.Orbit, GameMode.Quest, false);

		return unlocked && PurchaseWidget.state;
	}

	protected override bool ColliderValue (bool pValue) {
		if(!pValue)
			return false;

		return PurchaseWidget.state && IsUnlocked();
	}
}
