/*
 * A world-select button. Hovering fades a glow in or out. Clicking sends OnSend with WorldSelect
 * on its own object, and after kovoWaitDuration it sends OnRun with the button's position to the
 * target objects, which matches the position parameter of KovoMainMenu.OnRun. The timer component
 * is created in Awake from the inspector values at that moment.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameModeButton : MonoBehaviour
{	
	// Member Variables
	
	// Animation Setup Variables

	// Public
	// Editor
	[SerializeField]
	public GameObject wub;
	[SerializeField]
	public List<GameObject> targetObjects = new List<GameObject>();
	[SerializeField]
	public SendMessageOptions messageOptions;
	[SerializeField]
	public UITexture glow;
	[SerializeField]
	public float glowDuration = 0.2f;
	[SerializeField]
	public float kovoWaitDuration = 1.0f;
	[SerializeField]
	private GameObject triggerObject;
	// - - -
	
	
	// Protected
	protected SendMessageOnTime timeScript;
	// - - -
	
	
	
	// Member Methods
	
	// Unity callbacks
	
	private void Awake()
	{
		timeScript = gameObject.AddComponent<SendMessageOnTime>();
		
		timeScript.targetObjects = targetObjects;
		timeScript.messageName = "OnRun";
		timeScript.messageOptions = messageOptions;
		timeScript.enabled = false;
		// kovoWaitDuration is read only once here, so later changes to it never reach the timer.
		timeScript.timeTrigger = kovoWaitDuration;
	}


	// Editor
	private void OnHover(bool isOver)
	{
		if(enabled)
		{
			float endAlpha = isOver ? 1.0f : 0.0f;
			TweenAlpha.Begin(glow.gameObject, glowDuration, endAlpha).method = UITweener.Method.EaseInOut;
		}
	}
	// - - -
	
	
	// Protected
	virtual protected void OnClick()
	{
		if (enabled)
		{
			StartExitAnimation ();
			
			// the extra parenthesis are stated in www.unity3d.com/support/documentation/ScriptReference/GameObject.SendMessage.html
			if (triggerObject != null)
				triggerObject.SendMessage ("OnActivate");
		}
	}
	protected void StartExitAnimation ()
	{
		// This reaches SendMessageToTargets components on this object whose group or message name
		// is WorldSelect.
		SendMessage("OnSend", "WorldSelect");
		timeScript.parameter = transform.position;
		timeScript.OnStart ();
	}
	// - - -
	
	
	// Private
	// - - -
	
	
}
