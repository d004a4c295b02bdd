/*
 * Sends its message to each target when Send is called, or when an OnSend message on its object
 * names its group or its message.
 */
using UnityEngine;

public class SendMessageToTargets : MessageToTargets
{
	// Member Variables
	
	// Public
	// Editor
	[SerializeField]
	private string groupName = "default";
	
	// - - -
	
	
	// Protected
	// - - -
	
	
	// Private
	// - - -
	
	
	
	// Member Methods
	
	// Public
	// - - -
	protected override void MessageTarget(GameObject pTarget)
	{
		pTarget.SendMessage(messageName, parameter, messageOptions);
	}
	// - - -
	
	
	// Editor
	public void Send()
	{
		Message();
	}
	// - - -
	
	
	// Protected
	// - - -
	
	
	// Private
	private void OnSend(string pMessageName)
	{
		// A disabled component ignores OnSend.
		if (enabled)
		{
			if (pMessageName == groupName || pMessageName == messageName)
			{
				Send();
			}
		}
	}
	// - - -
}
