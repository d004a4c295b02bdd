/*
 * Purchase prompt whose background and price label depend on why it opened. It sends the player to
 * log in, to enter a serial key, or to checkout, depending on login state.
 */
using UnityEngine;

[RequireComponent(typeof(ColliderToggle))]
public class PurchasePopup : DialogPanelWithFadeout
{
	/// <summary>
	/// The order of these values selects the index in textures, so it must match that array.
	/// </summary>
	public enum Type
	{
		LockedLevel,
		LockedChallenge,
		LockedDeluxe,
		BustAFriendDeath,
		SurvivalQuestDeath,
	};
	
	[SerializeField] LoginForm loginFormBrowser;
	[SerializeField] LoginForm loginFormSerial;
	[SerializeField] PurchaseForm purchaseForm;
	
	[SerializeField] UITexture backgroundTexture;
	[SerializeField] UILabel priceLabel;
	
	[SerializeField] Texture[] textures;
	
	public void OnActivate(Type pType)	{ OnActivate((int)pType); }
	public void OnActivate(int pType)
	{
		OnActivate();
		
		// pType is not range-checked against textures.
		backgroundTexture.material.mainTexture = textures[pType];
		
		string text = Localizer.GiveText("UI_PURCHASE_PRICE");
		// The price is stored in hundredths. For example, 499 becomes 4.99f and formats as a
		// two-decimal currency string in the current culture.
		string price = string.Format("{0:C2}", Profile.globals.productPrice/100f);
		text = Localizer.ReplaceTokens(text, "`x", price);
		priceLabel.text = text;
	}
	
	void OnBuyNow()
	{
		// An override URL skips the login check; a logged-in player reserves the full game, and
		// ReserveResponse opens the checkout; others log in first.
		if (GlobalConstants.purchaseOverrideURL!=null)
			Application.OpenURL(GlobalConstants.purchaseOverrideURL);
		else if (!LinkedWidget<bool,LoginWidget>.state)
			loginFormBrowser.OnActivate();
		else
			PurchaseWait.Reserve(LORDATIXPurchasing.Codetype.SKU.BNRFULL, ReserveResponse);
	}
	
	/// <summary>
	/// Logged-in players go straight to serial entry; others log in first.
	/// </summary>
	void OnEnterSerial()
	{
		if (LinkedWidget<bool,LoginWidget>.state)
			purchaseForm.OnActivate();
		else
			loginFormSerial.OnActivate();
	}
	
	void ReserveResponse(object pObject)
	{
		TGIAPI.ResponseObject response = pObject as TGIAPI.ResponseObject;
	
		if (response==null)
			return;
		
		if (response.success)
		{
			PurchaseBrowser.Open();
		}
	}
}
