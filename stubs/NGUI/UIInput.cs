// Stands in for the NGUI UI library's text field (UIInput). Nothing renders: it keeps its text and whether
// it is selected. A host selects it with the OnSelect message and types with OnInput (each character is
// added, '\b' removes the last one, Enter submits): a submit sends functionName to eventReceiver with the
// text.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	[SerializeField] string mText = string.Empty;
	bool mSelected;

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}

	public bool selected
	{
		get { return mSelected; }
		set { mSelected = value; }
	}

	void OnSelect(bool isSelected)
	{
		selected = isSelected;
	}

	void OnInput(string input)
	{
		foreach (char c in input) {
			if (c == '\b') {
				if (mText.Length > 0)
					mText = mText.Substring(0, mText.Length - 1);
			} else if (c == '\n' || c == '\r') {
				if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
					eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
			} else {
				mText += c;
			}
		}
	}
}
