/*
 * Loads the space sub-chunk scene when this object is clicked.
 */
using UnityEngine;

public class Space_Button : MonoBehaviour
{
    void OnClick()
    {
		Application.LoadLevel("SubChunks_Space_SA");
	}
}
