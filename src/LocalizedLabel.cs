/*
 * On Awake, sets the label's text from its localizer key. Text found in the current language also
 * swaps the font through LocalizedFontSet, while text found only in the fallback keeps the
 * existing font.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class LocalizedLabel : MonoBehaviour
{
	[SerializeField]
	private string localizerKey;

	void Awake()
	{
		Localize();
	}

	public void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (Localizer.HasText(localizerKey)) {
			LocalizedFontSet.Process(label);
			label.text = Localizer.GiveText(localizerKey);
		}
		else if (Localizer.HasText(localizerKey, true))
			label.text = Localizer.GiveText(localizerKey);
		else
			Debug.LogWarning("LocalizedLabel can't find key (" + name + ") (" + localizerKey + ")", this);
	}
}
