/*
 * Toggle that fills its label with the localized product price each time it is enabled, using the
 * same hundredths-to-currency formatting as PurchasePopup.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class PurchasePrice : ActivateChildrenToggle
{
	[SerializeField] UILabel priceLabel;
	
	override public void Activate(bool pEnable)
	{
		if (pEnable)
		{
			string text = Localizer.GiveText("UI_PURCHASE_PRICE");
			string price = string.Format("{0:C2}", Profile.globals.productPrice/100f);
			text = Localizer.ReplaceTokens(text, "`x", price);
			priceLabel.text = text;
		}
		
		// The label is updated before the base toggle shows the children.
		base.Activate(pEnable);
	}
}
