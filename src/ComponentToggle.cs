using UnityEngine;

/// <summary>
/// Really only used so unlockable widgets can toggle everything on or off.
/// </summary>
public abstract class ComponentToggle<T> : MonoBehaviour where T : Component {
	#region protected
	protected abstract void ComponentEnable(T pComponent, bool pValue);
	#endregion

	#region public
	public void ComponentEnable(bool pValue) {
		// GetComponentsInChildren covers this object and its active children only. Components on
		// inactive children are not changed.
		foreach (T component in gameObject.GetComponentsInChildren<T>()) {
			ComponentEnable(component, pValue);
		}
	}
	#endregion
}
