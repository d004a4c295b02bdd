using UnityEngine;

public class DeluxeLock : DemoVersionLock {
	#region protected
	/// <summary>
	/// Any state change relocks through the parameterless Lock.
	/// </summary>
	protected override void ChangeState() {
		Lock();
	}

	protected override bool IsUnlocked() {
		return LinkedWidget<bool, PurchaseWidget>.state && UnlockManager.isDeluxe;
	}
	#endregion

	#region public
	public override void Lock(bool pValue) {
		base.Lock(pValue);
	}
	#endregion

	#region private
	/// <summary>
	/// A false request always gives false. A true request enables colliders only when both the
	/// purchase state and the deluxe flag hold.
	/// </summary>
	protected override bool ColliderValue(bool pValue) {
		//The local value means the setting has already been modified, everything else needs to pretend the setting doesnt exist until the correct settings have been applied
		if (!pValue)
			return false;
		return IsUnlocked();
	}
	#endregion
}
