/*
 * Base button that forwards clicks to DoOnClick, which does nothing unless a subclass overrides
 * it.
 */
using UnityEngine;

public class LORDATIXButton : MonoBehaviour
{
	void OnClick()
	{
        DoOnClick();
	}

    protected virtual void DoOnClick()
    {

    }
}
