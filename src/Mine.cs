/*
 * Loads the mine sub-chunk scene when this object is clicked.
 */
using UnityEngine;

public class Mine : MonoBehaviour
{
    void OnClick()
    {
        Application.LoadLevel("SubChunks_Mine_SA");
	}
}
