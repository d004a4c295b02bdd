// Stands in for the NGUI UI library's layout parts: UIPanel, UIFont, UIAnchor, UIGrid and UIDraggablePanel
// (with the project's own UIGrid.totalWidth and UIDraggablePanel.recalculateBounds). Nothing renders:
// panels, fonts and anchors keep their settings only; a grid lays its children out in a row.
using UnityEngine;

/// <summary>The root that draws the widgets below it.</summary>
public class UIPanel : MonoBehaviour
{
}

/// <summary>A font that labels draw with.</summary>
public class UIFont : MonoBehaviour
{
}

/// <summary>Pins its object to a side of the screen, offset by a fraction of the screen size.</summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		TopLeft,
		TopRight
	}

	public Side side = Side.TopLeft;
	public Vector2 relativeOffset = Vector2.zero;
}

/// <summary>
/// Lays its active children out in a row, cellWidth apart, in the frame after repositionNow is set.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 100f;
	public bool repositionNow = false;

	/// <summary>The width of the row: one cell for each active child.</summary>
	public float totalWidth
	{
		get
		{
			int count = 0;
			foreach (Transform child in transform)
				if (child.gameObject.active)
					count++;
			return count * cellWidth;
		}
	}

	void Update()
	{
		if (!repositionNow)
			return;
		repositionNow = false;
		int x = 0;
		foreach (Transform child in transform) {
			if (!child.gameObject.active)
				continue;
			child.localPosition = new Vector3(x * cellWidth, 0f, child.localPosition.z);
			x++;
		}
	}
}

/// <summary>A panel dragged to scroll its content.</summary>
public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>Asks for the content's bounds to be measured again; nothing is drawn here, so the flag is only kept.</summary>
	public bool recalculateBounds;
}
