/*
 * Swaps UILabel fonts for the profile's language, using a table read once from the FontMap
 * resource. Process builds that table on its first call. It then gives the label the font mapped
 * from its current font for that language, or the language's default font when the current font
 * has no mapping. Labels are left alone when the language has no entries. Each language's default
 * font is the target font of its first entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class LocalizedFontSet : MonoBehaviour
{
	[SerializeField]
	private List<LocalizedFontSetEntry> entries;
	/// <summary>
	/// Built once by Init and never reset, keyed by language code to that language's font list.
	/// </summary>
	private static Dictionary<string, LocalizedFontSetList> langMap;
	//=================================================================
	//=================================================================
	// Nonserialized Public Methods

	public static void Process(UILabel inLabel)
	{
		Init();
		if (inLabel.font == null) {
			// Can be a result of LabelPluginScaling being in a bad enough state
			Debug.LogWarning("Skipping label with null font: " + inLabel, inLabel);
			return;
		}

		LocalizedFontSetList list;
		if (langMap.TryGetValue(Profile.globals.language, out list)) {
			UIFont font;
			if (list.fontMap.TryGetValue(inLabel.font, out font))
				inLabel.font = font;
			else
				inLabel.font = list.defaultFont;
		}
	}
	//=================================================================
	//=================================================================
	// Private Methods

	private static void Init()
	{
		if (langMap == null)
		{
			langMap = new Dictionary<string, LocalizedFontSetList>(10);
			LocalizedFontSet fontSet = LoadInstance();
			foreach (LocalizedFontSetEntry entry in fontSet.entries)
			{
				string lang = entry.language;
				LocalizedFontSetList fontList;
				if (!langMap.TryGetValue(lang, out fontList))
				{
					fontList = new LocalizedFontSetList();
					langMap.Add(lang, fontList);
				}

				if (fontList.defaultFont == null)
					fontList.defaultFont = entry.targetFont;
				// When a base font repeats within one language, the first mapping is kept and the
				// later entry is only logged.
				if (!fontList.fontMap.ContainsKey(entry.baseFont))
					fontList.fontMap.Add(entry.baseFont, entry.targetFont);
				else
					Debug.LogWarning(string.Format("Duplicate FontSet entry: {0} | {1} | {2}", entry.language, entry.baseFont, entry.targetFont), fontSet);
			}
		}
	}

	private static LocalizedFontSet LoadInstance()
	{
		LocalizedFontSet instance = null;
		// Reads the entries from a fresh instance of the FontMap resource; if that instance lacks
		// the component, an error is logged and null is returned.
		GameObject fontSet = (GameObject)(UnityEngine.Object.Instantiate(Resources.Load("FontMap")));
		if (fontSet != null)
		{
			instance = fontSet.GetComponent<LocalizedFontSet>();
			if (instance == null)
				Debug.LogError("Couldn't locate FontSet component!");
		}
		else
			Debug.LogError("Couldn't instantiate FontSet parent!");

		return instance;
	}
	//=================================================================
	//=================================================================
	// Subclasses

	[Serializable]
	public class LocalizedFontSetEntry
	{
		public string language;
		public UIFont baseFont;
		public UIFont targetFont;
	}

	public class LocalizedFontSetList
	{
		public UIFont defaultFont;
		public Dictionary<UIFont, UIFont> fontMap = new Dictionary<UIFont, UIFont>(5);
	}
}
