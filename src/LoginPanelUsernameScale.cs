/*
 * Login panel that also stretches its background vertically: 144 when logged in and 100 when
 * logged out, by default. Offline, it deactivates itself instead of running the base Awake.
 */
using UnityEngine;

public class LoginPanelUsernameScale : LoginPanelUsername
{
	[SerializeField] UISlicedSprite background;
	[SerializeField] float loggedInScaleY = 144f;
	[SerializeField] float loggedOutScaleY = 100f;
	
	protected override void Awake()
	{
		// When offline, the base Awake is skipped entirely.
		if (Profile.globals.isOnline)
			base.Awake();
		else
			gameObject.SetActiveRecursively(false);
	}
	
	public void Activate(bool pValue)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActiveRecursively(pValue);
		}
		
		// State is re-applied only on showing, because ChangeState does nothing while the object
		// is inactive.
		if (pValue)
			ChangeState();
	}
	
	protected override void ChangeState()
	{
		base.ChangeState();
		
		if (gameObject.active==false)
			return;
		
		if (state)
		{
			ChangeBackgroundScale(loggedInScaleY);
		}
		else
		{
			ChangeBackgroundScale(loggedOutScaleY);
		}
	}
	
	/// <summary>
	/// Only the y scale is replaced; x and z keep their current values.
	/// </summary>
	void ChangeBackgroundScale(float pValue)
	{
		Vector3 scale = background.transform.localScale;
		
		scale.y = pValue;
		
		background.transform.localScale = scale;
	}
}
