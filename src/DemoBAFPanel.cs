/*
 * Shows its children only while they are already activated and PurchaseWidget.state is false.
 */
using UnityEngine;

public class DemoBAFPanel : DemoPanel
{
	protected override void ChangeState()
	{
		toggle.Activate (toggle.activated && !PurchaseWidget.state);
	}
}
