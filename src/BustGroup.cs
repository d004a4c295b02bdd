/*
 * On Awake, gathers every BustHandler in this object's children and registers this group with
 * each; ForEachBustHandler then runs an action on each.
 */
using UnityEngine;
using System;
public class BustGroup : MonoBehaviour {

	BustHandler[] bustHandlers;
	#region BustGroup methods
	public void ForEachBustHandler(Action<BustHandler> inAction){
		for(int i = 0; i < bustHandlers.Length; i++){
			inAction(bustHandlers[i]);
		}
	}

	void Awake () {
		//get all bust handlers
		bustHandlers = GetComponentsInChildren<BustHandler>();
		ForEachBustHandler(bh => bh.AddToBustGroup(this));
	}

	#endregion
}
