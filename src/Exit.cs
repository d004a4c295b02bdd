/*
 * Quits the app, first starting a logout and saving the profile and globals when online and logged
 * in.
 */
using UnityEngine;

public class Exit : MonoBehaviour
{
	private void OnExit()
	{
		if( Profile.globals.isOnline && LoginWidget.state )
		{
			StartCoroutine (TGIAPI.instance.QuickPostLogout());
			Profile.SaveProfile();
			Profile.SaveGlobals();
		}
		Application.Quit();
	}
}
