/*
 * Shows one set of toggles when logged in and another when logged out. It re-applies the shared
 * login state on start, on enable and on activation.
 */
using UnityEngine;

public class LoginPanel : LoginWidget
{
	[SerializeField] protected ActivateChildrenToggle[] loggedInObjects;
	[SerializeField] protected ActivateChildrenToggle[] loggedOutObjects;
	
	void Start()
	{
		ChangeState();
	}
	
	void OnEnable()
	{
		ChangeState();
	}
	
	void OnActivate()
	{
		ChangeState();
	}
	
	protected override void ChangeState()
	{
		// Inactive objects are skipped, which is why OnEnable re-applies the state.
		if (gameObject.active==false)
			return;
		
		for (int i=0;i<loggedInObjects.Length;i++)
		{
			loggedInObjects[i].Activate(state);
		}

		for (int i=0;i<loggedOutObjects.Length;i++)
		{
			loggedOutObjects[i].Activate(!state);
		}
	}
}
