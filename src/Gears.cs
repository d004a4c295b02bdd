/*
 * Loads the engineering sub-chunk scene when this object is clicked.
 */
using UnityEngine;

public class Gears : MonoBehaviour
{

    void OnClick()
    {
        Application.LoadLevel("SubChunks_Engineering_SA");
	}
}
