/*
 * Opens a URL, set in the Inspector, whenever OnClick is invoked.
 */
using UnityEngine;


public class OpenURLOnClick : MonoBehaviour 
{
	[SerializeField]
	protected string URL;

	void OnClick()
	{
		Application.OpenURL( URL );    
	}
}
