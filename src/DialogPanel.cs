using UnityEngine;

/// <summary>
/// A modal panel on the panel stack. Opening one (OnActivate, Push) puts it on top, shows it and
/// turns its parent's colliders off, so only the top panel takes clicks; closing it (OnDeactivate,
/// Pop) hides it, takes it off and turns the parent's colliders back on. The stack is the chain of
/// parents from top: each panel keeps the panel that was on top when it opened.
/// Showing and hiding switch the panel's children, each with its whole subtree, but not the
/// panel's own object, so it keeps getting messages and Update; children with an ActivateExcluder
/// are left as they are. Colliders are switched with the OnColliderEnable and OnColliderDisable
/// messages to the panel's object, which a ColliderToggle there answers.
/// </summary>
public class DialogPanel : MonoBehaviour, IActivator
{
	/// <summary>
	/// The panel opened last and not yet closed; a root panel such as MainDialogPanel sets it
	/// directly.
	/// </summary>
	public static DialogPanel top;

	DialogPanel mParent;

	/// <summary>
	/// The panel that was on top when this one opened; null for the first panel.
	/// </summary>
	public DialogPanel parent
	{
		get { return mParent; }
	}

	public static bool IsTop(DialogPanel pPanel)
	{
		return top == pPanel;
	}

	/// <summary>
	/// Whether a panel of type T is open, on top or under it.
	/// </summary>
	public static bool Contains<T>() where T : DialogPanel
	{
		for (DialogPanel tPanel = top; tPanel != null; tPanel = tPanel.mParent)
		{
			if (tPanel is T)
			{
				return true;
			}
		}

		return false;
	}

	protected virtual void Awake()
	{
	}

	public void OnActivate()
	{
		Push();
	}

	public void OnDeactivate()
	{
		Pop();
	}

	/// <summary>
	/// Shows or hides the panel without touching the stack.
	/// </summary>
	public virtual void Activate(bool pValue)
	{
		foreach (Transform tChild in transform)
		{
			if (tChild.GetComponent<ActivateExcluder>() == null)
			{
				tChild.gameObject.SetActiveRecursively(pValue);
			}
		}
	}

	public virtual void SetColliders(bool pValue)
	{
		SendMessage(pValue ? "OnColliderEnable" : "OnColliderDisable", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The parent is turned off after this panel is on the stack, since the stack names the parent.
	/// </summary>
	protected virtual void Push()
	{
		OnEnablePanel();
		OnDisableParent();
	}

	protected virtual void Pop()
	{
		OnDisablePanel();
		OnEnableParent();
	}

	protected void PushInternal()
	{
		mParent = top;
		top = this;
	}

	protected void PopInternal()
	{
		top = mParent;
	}

	/// <summary>
	/// Puts the panel on the stack and shows it with its colliders on; the parent is left as it is.
	/// </summary>
	protected virtual void OnEnablePanel()
	{
		PushInternal();
		Activate(true);
		SetColliders(true);
	}

	/// <summary>
	/// Hides the panel with its colliders off and takes it off the stack; the parent is left as it
	/// is, so a form can close while its request runs and its parent stays off until the reply.
	/// </summary>
	protected virtual void OnDisablePanel()
	{
		Activate(false);
		SetColliders(false);
		PopInternal();
	}

	protected void OnEnableParent()
	{
		if (mParent != null)
		{
			mParent.SetColliders(true);
		}
	}

	protected void OnDisableParent()
	{
		if (mParent != null)
		{
			mParent.SetColliders(false);
		}
	}
}
