// Stands in for the NGUI UI library's helper NGUITools (SetActive).
using UnityEngine;

public static class NGUITools
{
	/// <summary>Activates or deactivates the object and everything below it.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActiveRecursively(state);
	}
}
