/*
 * Shows demo purchase controls while online and while PurchaseWidget.state is false, and sends the
 * buy and serial buttons through login first when not logged in.
 */
using UnityEngine;

[RequireComponent (typeof (ActivateChildrenToggle))]
public class DemoPanel : PurchaseWidget
{
	[SerializeField]
	private LoginForm			loginFormBrowser;
	[SerializeField]
	private LoginForm			loginFormSerial;
	[SerializeField]
	private PurchaseForm		purchaseForm;
	
	protected	ActivateChildrenToggle		toggle;
	
	protected override void Awake ()
	{
		base.Awake ();
		toggle = gameObject.GetComponent<ActivateChildrenToggle> ();
		toggle.Activate (Profile.globals.isOnline);
	}
	
	protected override void ChangeState()
	{
		toggle.Activate (!PurchaseWidget.state);
	}
	
	// Editor
	private void OnBuyNow()
	{
		// When an override URL is set, it opens externally and both the login and the in-game
		// browser are skipped.
		if (GlobalConstants.purchaseOverrideURL != null)
		{
			Application.OpenURL(GlobalConstants.purchaseOverrideURL);	
		}
		else
		{		
			if (LoginWidget.state)
				PurchaseBrowser.Open ();
			else
				loginFormBrowser.OnActivate ();
		}
	}
	
	private void OnEnterSerial ()
	{
		// Logged-in players go straight to the serial form; everyone else logs in through the
		// serial login form first.
		if (LoginWidget.state)
			purchaseForm.OnActivate ();
		else
			loginFormSerial.OnActivate ();
	}
}
