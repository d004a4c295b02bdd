using UnityEngine;

public class DemoLogin : MonoBehaviour
{
	[SerializeField]
	private BustAFriendRequester requester;
	
	private void OnAnimate()
	{
		SendMessage("OnSend", "OnColliderEnable");
		PurchaseWait.Authenticate();
		// Sometimes the social data doesn't get updated properly.
		if (Profile.globals.isOnline && LoginWidget.state)
			requester.GetAllSocialData();
	}
}
