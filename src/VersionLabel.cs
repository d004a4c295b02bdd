/*
 * Sets the attached label to the global version string on Awake.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class VersionLabel: MonoBehaviour
{
	private void Awake ()
	{
		UILabel iLabel = GetComponent<UILabel>();
		iLabel.text = GlobalConstants.version;
	}	
}
