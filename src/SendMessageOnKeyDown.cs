/*
 * Calls the inherited Send when the configured keys match. In Or mode it fires on the frame any
 * key is first pressed; in And mode it fires on every frame that all the keys are held.
 */
using System;
using UnityEngine;

public class SendMessageOnKeyDown : SendMessageToTargets {
	enum LogicalOperation {
		Or,
		And,
	}

	[SerializeField]
	LogicalOperation logicalOperation;
	[SerializeField]
	KeyCode[] keyCodes;

	protected virtual void Update() {
		bool useAnd = logicalOperation == LogicalOperation.And;
		// Starts at true for And and false for Or, so an empty key list sends on every frame in
		// And mode and never in Or mode.
		bool result = useAnd;

		for( int i = 0; i < keyCodes.Length; i++ ) {
			KeyCode keyCode = keyCodes[i];

			// a bit ugly, but otherwise we need to copypaste code
			var inputFunc = useAnd ? new System.Func<KeyCode, bool>(Input.GetKey) 
				: new System.Func<KeyCode, bool>(Input.GetKeyDown); 
			bool value = CheckKey(inputFunc, keyCode);

			if(useAnd)
				result &= value;
			else
				result |= value;
		}

		if (result) {
			Send();
		}
	}

	bool CheckKey(System.Func<KeyCode, bool> inFunc, KeyCode inKey )
	{
		switch( inKey ) {
		// Return and KeypadEnter count as the same key.
		case KeyCode.Return:
		case KeyCode.KeypadEnter:
			return inFunc(KeyCode.Return) || inFunc(KeyCode.KeypadEnter);
		default:
			return inFunc(inKey);
		}
	}	
}
