using UnityEngine;

public class TutorialWebBrowser : WebBrowser<TutorialWebBrowser> {
	/// <summary>
	/// Each handler removes itself, so each fires at most once per call; one still waiting from an
	/// earlier call is taken off first.
	/// </summary>
	public override void LoadURLInternal(){
		view.LoadFinished-=ShowState;
		view.URLChanged-=HideState;
		view.LoadFinished+=ShowState;
		view.URLChanged+=HideState;
	}

	void ShowState(UWKView view){
		view.LoadFinished-=ShowState;
		Show(true);
	}

	void HideState(UWKView view,string url){
		// A URL containing "code=" ends the visible step. It hides the view and calls end once
		// that page finishes loading.
		if (url.Contains("code="))
		{
			Show(false);
			view.URLChanged-=HideState;
			view.LoadFinished+=EndState;
		}
	}

	void EndState(UWKView view){
		view.LoadFinished-=EndState;
		SafeCall(end);
	}

}
