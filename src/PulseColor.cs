/*
 * Each frame, sets every UIWidget under this object to a color between maximum and minimum, chosen
 * by the sine-driven rate from the base class.
 */
using UnityEngine;

public class PulseColor : SinusoidialTimeDependence
{
	[SerializeField]
	Color maximum;
	
	[SerializeField]
	Color minimum;
	
	protected override void Update()
	{
		base.Update();
		
		// A rate of 0 gives maximum and 1 gives minimum. With the base defaults, rate swings
		// between 0 and 1.
		float red = Mathf.Lerp(maximum.r, minimum.r, rate);
		float green = Mathf.Lerp(maximum.g, minimum.g, rate);
		float blue = Mathf.Lerp(maximum.b, minimum.b, rate);
		float alpha = Mathf.Lerp(maximum.a, minimum.a, rate);

		// Looked up again every frame, so widgets added later are picked up. All four channels are
		// overwritten.
		UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
		
		for (int i = 0; i < widgets.Length; i++)
		{
			Color color = widgets[i].color;
			color.r = red;
			color.g = green;
			color.b = blue;
			color.a = alpha;
			widgets[i].color = color;
		}
	}
}
