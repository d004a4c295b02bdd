/*
 * While the button is held, moves the scroll bar each frame by its bar size times step, so a
 * negative step scrolls the other way.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class SliderButton : MonoBehaviour
{
    [SerializeField]
    private UIScrollBar slider;

    [SerializeField]
    private float step;

    private bool isPressed;

    private void OnPress (bool inStart)
    {
        isPressed = inStart;
    }

    private void Update()
    {
        if (isPressed)
        {
            slider.scrollValue += slider.barSize * step;
        }
    }
}
