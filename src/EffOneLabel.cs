/*
 * Lets this object switch itself off through NGUITools when TurnMeOff is called.
 */
using UnityEngine;

public class EffOneLabel : MonoBehaviour
{
    public void TurnMeOff()
    {
        NGUITools.SetActive(this.gameObject, false);
    }
}
