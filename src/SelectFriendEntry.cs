/*
 * One friend cell showing a picture, first and last names on two lines and the services the friend
 * uses; a click selects it on SelectFriendScreen.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class SelectFriendEntry : ScrollEntry {
	readonly string[] serviceName = { "facebook", "kongregate", "twitter" };
	[SerializeField] UITexture image;
    [SerializeField] UILabel name;
	[SerializeField] UIFilledSprite[] services;
	TGIAPI.Friend mFriend;
	
	public TGIAPI.Friend friend { get { return mFriend; } }
	
	public void Change(TGIAPI.Friend pFriend) {
		mFriend = pFriend;
		image.material = mFriend.Mat;

		name.text = Localizer.FormatUsername(mFriend.FirstName, 12) + "\n" + Localizer.FormatUsername(mFriend.LastName, 12);

		// services and serviceName are paired by index, so services must hold no more than three
		// icons.
		for (int i = 0; i < services.Length; i++)
			services[i].enabled = mFriend.Service.Contains(serviceName[i]);
	}

	void OnClick() {
		SelectFriendScreen.Select(this);
	}
}
