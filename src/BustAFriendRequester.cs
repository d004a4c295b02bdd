/*
 * Requests social, challenge and leaderboard data in one BustAFriendManager call and handles each
 * reply. A reply that is not a ResponseObject is ignored. A successful one broadcasts OnSend on
 * this object with a tag such as SocialResponseSuccess, which SendMessageToTargets components
 * match against their group or message name. A successful social reply also repopulates the friend
 * selection screen first.
 */
using UnityEngine;

public class BustAFriendRequester : MonoBehaviour
{
	public void GetAllSocialData()
	{
		BustAFriendManager.GetAllSocialData (SocialResponse, null, ChallengeResponse, null, LeaderboardResponse, null);
	}

	private void SocialResponse (object pObject)
	{
		TGIAPI.ResponseObject responseObject = pObject as TGIAPI.ResponseObject;
		if (null == responseObject)
		{
			return;
		}

		if (responseObject.success)
		{
			SelectFriendScreen.Populate();
			SendMessage("OnSend", "SocialResponseSuccess", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void ChallengeResponse (object pObject)
	{
		TGIAPI.ResponseObject responseObject = pObject as TGIAPI.ResponseObject;
		if (null == responseObject)
		{
			return;
		}
		
		if (responseObject.success)
		{
			SendMessage("OnSend", "ChallengeResponseSuccess", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void LeaderboardResponse (object pObject)
	{
		TGIAPI.ResponseObject responseObject = pObject as TGIAPI.ResponseObject;
		if (null == responseObject)
		{
			return;
		}
		
		if (responseObject.success)
		{
			SendMessage("OnSend", "LeaderboardResponseSuccess", SendMessageOptions.DontRequireReceiver);
		}
	}
}
