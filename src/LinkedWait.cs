/*
 * Shared base for wait widgets. It holds a static store of the latest error codes and can send
 * OnActivate or OnDeactivate to every registered widget. It also formats the stored codes as red
 * label text.
 */
using System.Collections.Generic;

public abstract class LinkedWait<StateType, TagType> : LinkedWidget<StateType, TagType> {
	static List<string> mErrorCodes = new List<string>();

	public static IEnumerable<string> errorCodes {
		set {
			mErrorCodes.Clear();
			mErrorCodes.AddRange(value);
		}
	}

	public static void Activate(bool pValue) {
		string message = pValue ? "OnActivate" : "OnDeactivate";

		for(int i = 0; i < mWidgets.Count; i++) {
			mWidgets[i].SendMessage(message, UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
	}
	
	protected string GetErrors() {
		// Offline or with no codes, only the not-online message is shown. Otherwise each code
		// becomes a TGIAPI_ERROR_ key, one per line.
		if(!Profile.globals.isOnline || mErrorCodes.Count==0) {
			return "[FF0000]"+Localizer.GiveText("UI_MISC_NOTONLINE")+"[-]";
		}
		
		string tPossible = string.Empty;
		
		for(int i = 0; i < mErrorCodes.Count; i++) {
			string tCode = mErrorCodes[i];
			string tKey = "TGIAPI_ERROR_"+tCode;

			tPossible += Localizer.GiveText(tKey)+"\n";
		}

        return "[FF0000]" + tPossible + "[-]";
	}
}
