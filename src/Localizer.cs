/*
 * Static text lookup and display formatting for the UI. Text comes from JSON string maps loaded
 * from Resources: one for the profile's language and one for the default language. The first
 * lookup builds them, and they are reused until cleared or rebuilt. A lookup tries the current
 * map, then the default-language map, then an optional default key, and finally gives an empty
 * string. The Format methods use those texts as labels and separators. SetLanguage switches the
 * language and makes QuestManager, CheevoManager and DeathtipManager relocalize.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localizer
{
	public const float UNITS_PER_METER = 1f;

	public const string DEFAULT_LANGUAGE = "INT";
	public const string GUESTNAME = "Guest";
	/// <summary>
	/// When true, or when the current language is PIRATE, ListLanguages appends all four
	/// experimental languages after the nine standard ones.
	/// </summary>
	public static bool pirateEnabled = false;

	// ============================================
	private static Dictionary<string, string> textMap;
	/// <summary>
	/// Same instance as textMap when the current language is the default; otherwise built once and
	/// kept across rebuilds.
	/// </summary>
	private static Dictionary<string, string> fallbackTextMap;
	// ============================================

	public static string[] ListLanguages() {
		List<string> list = new List<string>(new string[] { "INT", "ARABIC", "FRENCH", "GERMAN", "ITALIAN", "JAPANESE", "PORTUGUESE", "RUSSIAN", "SPANISH" });
		List<string> experimentalList = new List<string>(new string[] { "PIRATE", "EMG", "BRO", "CHEF" });

		foreach(string lang in experimentalList) {
			if( pirateEnabled || Profile.globals.language == "PIRATE" )
				list.Add(lang);
		}

		return list.ToArray();
	}

	/// <summary>
	/// Compares against localized names from InternalToFriendly, so the result depends on the
	/// loaded text map; when nothing matches, INT is returned.
	/// </summary>
	public static string FriendlyToInternal(string inFriendly) {
		string[] languages = ListLanguages();
		for(int i = 0; i < languages.Length; i++) {
			if( InternalToFriendly(languages[i]) == inFriendly )
				return languages[i];
		}
		return "INT";
	}

	public static string InternalToFriendly(string inInternal) {
		return GiveText("LANG_" + inInternal, "LANG_UNKNOWN");
	}

	//Feh messy, but probably good enough
	static bool IsGuest(string pUsername)
	{
		// Null, empty, or a name starting with the guest prefix in any letter case counts as a
		// guest.
		return string.IsNullOrEmpty(pUsername) || pUsername.StartsWith("JaldaNixGuest", StringComparison.OrdinalIgnoreCase);
	}
	
	public static string FormatUsername(string pUsername, int maxLength = 16)
	{
		string elipsis = "...";
		// Room is kept for the ellipsis: with the default 16, names longer than 13 characters
		// become their first 13 plus "...", 16 characters in all.
		maxLength -= elipsis.Length;

		if (IsGuest(pUsername))
		{
			Debug.Log("Guest: " + pUsername);
			pUsername = GUESTNAME;
		}

		if (pUsername.Length > maxLength)
		{
			string tmpUserName = pUsername.Substring(0, maxLength);
			return string.Format("{0}" + elipsis, tmpUserName);
		}

		return pUsername;
	}

	//Public Methods
	public static string FormatDifficulty(int pValue)
	{
		string key = string.Empty;
		switch (pValue)
		{
			case Difficulty.Easy:
				key = "DIFFICULTY_EASY";
				break;
			case Difficulty.Hard:
				key = "DIFFICULTY_HARD";
				break;
			case Difficulty.Insane:
				key = "DIFFICULTY_INSANE";
				break;
			default:
				// NOTE: This is not a user-visible message!
				throw new Exception("No difficulty type found.");
		}
		return GiveText(key);
	}

	public static string FormatLevel(LevelType pType)
	{
		string key = string.Empty;
		switch (pType)
		{
			case LevelType.Mine:
			key = "WORLD_MINE";
			break;
			case LevelType.Engineering:
			key = "WORLD_ENGINEERING";
			break;
			case LevelType.Orbit:
			key = "WORLD_SPACE";
			break;
			default:
			// NOTE: This is not a user-visible message!
			throw new Exception("No playable level type found.");
		}
		return GiveText(key);
	}

	public static string FormatScore(float inValue)
	{
		// Floors before formatting, so 1234.9 shows as 1234 with the culture's group separator,
		// e.g. 1,234.
		string score = Mathf.FloorToInt(inValue).ToString("n0");
		return score;
	}

	public static string FormatFloatingScore(float inValue)
	{
		// The n0 format rounds here rather than floors, unlike FormatScore.
		return GiveText("SCORE_PLUS") + inValue.ToString("n0");
	}

	/// <summary>
	/// One buffer shared by every FormatTime call.
	/// </summary>
	static StringBuilder timeBuilder;
	public static string FormatTime(float inValue)
	{
		if (timeBuilder == null)
			timeBuilder = new StringBuilder(30);
		timeBuilder.Length = 0; // fastest way to clear

		bool outputStarted = false; // once something has been written, write out 0-prefixed timestamps afterward (no leading 0s)
		bool emitMinuteSeparator = true;
		bool emitSecondSeparator = true;
		// The largest nonzero unit decides which fields appear. 75.25 s gives 1, minutes text, 15,
		// seconds text, 25 hundredths. 3725 s gives 1, hours text, 02, minutes text, 05, with no
		// hundredths. With days, only days, hours and minutes appear, and the minutes get no
		// separator.
		TimeSpan timeSpan = TimeSpan.FromSeconds(inValue);
		if (outputStarted || timeSpan.Days > 0)
		{
			timeBuilder.Append(timeSpan.Days.ToString("n0"));
			timeBuilder.Append(GiveText("SEPARATOR_DAYS"));
			emitMinuteSeparator = false;
			outputStarted = true;
		}

		if (outputStarted || timeSpan.Hours > 0)
		{
			timeBuilder.Append(timeSpan.Hours.ToString(outputStarted ? "d2" : "n0"));
			timeBuilder.Append(GiveText("SEPRATOR_HOURS"));
			emitSecondSeparator = false;
			outputStarted = true;
		}

		if (outputStarted || timeSpan.Minutes > 0)
		{
			timeBuilder.Append(timeSpan.Minutes.ToString(outputStarted ? "d2" : "n0"));

			if (emitMinuteSeparator)
				timeBuilder.Append(GiveText("SEPARATOR_MINUTES"));

			outputStarted = true;
		}

		if (emitMinuteSeparator)
		{
			timeBuilder.Append(timeSpan.Seconds.ToString(outputStarted ? "d2" : "n0"));

			if (emitSecondSeparator)
				timeBuilder.Append(GiveText("SEPARATOR_SECONDS"));
		}

		if (emitSecondSeparator)
		{
			// Milliseconds divided by 10 gives hundredths, e.g. 250 ms prints 25.
			int elapsedM = timeSpan.Milliseconds / 10;
			timeBuilder.Append(elapsedM.ToString("d2"));
		}

		return timeBuilder.ToString();
	}

	public static string FormatMultiplier(float inValue) {
		string multLabel = GiveText("MULTIPLIER_X");
		string mult = inValue.ToString("n1");
		return mult + multLabel;
	}
	
	public static string FormatBustCombo(float inValue) {
		string multLabel = GiveText("MULTIPLIER_X");
		string mult = inValue.ToString();
		return multLabel + mult;
	}

	public static string FormatHealth(float inValue) {
		return inValue.ToString("n0");
	}

	public static string FormatUnits(float inValue) {
		// UNITS_PER_METER is 1, so units pass through as meters unchanged.
		return FormatMeters((inValue / Localizer.UNITS_PER_METER));
	}

	public static string FormatMeters(float inValue) {
		//Uses metric units for all us and canada since the US is the only place that doesnt use metric :p
		string unitsLabel;
		string distance;

		// E.g. 42.5 prints 42.50 meters and 250 prints 250.0 meters. 2500 becomes 2.50 kilometers.
		if( inValue < 1000f ) {
			unitsLabel = GiveText("METER");
			if( inValue < 100f )
				distance = inValue.ToString("n2");
			else
				distance = inValue.ToString("n1");
			return distance + unitsLabel;
		} else {
			unitsLabel = GiveText("KILOMETER");
			inValue /= 1000f;
			if( inValue < 10000f )
				distance = inValue.ToString("n2");
			else if( inValue < 100000f )
				distance = inValue.ToString("n1");
			else
				distance = inValue.ToString("n0");
			return distance + unitsLabel;
		}
	}

	static string currentLang;

	/// <summary>
	/// Each fallback step logs a warning. The default key is looked up without a default of its
	/// own, so only one level of default applies. A key missing everywhere returns an empty string,
	/// not null.
	/// </summary>
	public static string GiveText(string inKey, string inDefaultKey=null)
	{
		BuildTextMaps();
		string text;
		bool found = textMap.TryGetValue(inKey, out text);
		if( !found ) {
			// The reference check skips a second lookup when both maps are the same instance.
			if( fallbackTextMap != textMap )
				found = fallbackTextMap.TryGetValue(inKey, out text);
			if( found ) {
				Debug.LogWarning(string.Format("Localizer using fallback key '{0}'", inKey));
			} else if( inDefaultKey != null ) {
				Debug.LogWarning(string.Format("Localizer trying default key '{1}' after failing to find key '{0}'", inKey, inDefaultKey));
				text = GiveText(inDefaultKey);
			} else {
				Debug.LogWarning(string.Format("Localizer couldn't find key '{0}'", inKey));
			}
		}
		return text ?? string.Empty;
	}

	/// <summary>
	/// Collects the texts for keys inKey plus an index, starting at inFirstIndex and stopping at
	/// the first missing key. A nonzero inMaxResults also stops after offset inMaxResults, so 2
	/// tries offsets 0, 1 and 2; zero sets no limit.
	/// </summary>
	public static List<string> GiveTextSequence(string inKey, int inFirstIndex = 0, int inMaxResults = 0) {
		List<string> textList = new List<string>(Mathf.Max(5, inMaxResults));
		bool maxedResults = false;
		bool foundKey = true;
		int i = 0;
		while( foundKey && !maxedResults ) {
			string fullkey = inKey + (i + inFirstIndex).ToString();
			foundKey = HasText(fullkey);
			if( foundKey ) {
				string text = GiveText(fullkey);
				textList.Add(text);
			}
			maxedResults = (i >= inMaxResults && inMaxResults != 0);
			i++;
		}
		return textList;
	}

	public static void ClearTextMaps() {
		// Only the current-language map is dropped; the default-language map stays, and the next
		// lookup rebuilds from the profile's language.
		textMap = null;
	}
	
	public static bool HasText(string inKey, bool inCheckFallback = false) {
		BuildTextMaps();
		return textMap.ContainsKey(inKey) || (inCheckFallback && fallbackTextMap.ContainsKey(inKey));
	}

	public static string ReplaceTokens(string inMessage, string inFind, int inReplace) {
		// The number is formatted with n0, so 1500 becomes 1,500 under a culture that groups with
		// commas.
		return ReplaceTokens(inMessage, inFind, inReplace.ToString("n0"));
	}

	public static string ReplaceTokens(string inMessage, string inFind, string inReplace) {
		return inMessage.Replace(inFind, inReplace);
	}

	private static void BuildTextMaps() {
		if( textMap == null ) {
			currentLang = Profile.globals.language;
			textMap = BuildTextMap(Profile.globals.language);
			// For the default language both maps share one instance, which the reference check in
			// GiveText relies on.
			if( Profile.globals.language.Equals(Localizer.DEFAULT_LANGUAGE) ) {
				fallbackTextMap = textMap;
			} else if( fallbackTextMap == null ) {
				fallbackTextMap = BuildTextMap(Localizer.DEFAULT_LANGUAGE);
			}
		}
	}

	private static Dictionary<string, string> BuildTextMap(string inFile) {
		// A language code maps to the resource LANG_ plus the code, e.g. FRENCH loads LANG_FRENCH.
		inFile = ResolveResourceName(inFile);
		TextAsset textAsset = Resources.Load(inFile) as TextAsset;
		
		// A missing file logs a warning and retries with DEFAULT_LANGUAGE's file.
		if (textAsset == null)
		{
			Debug.LogWarning( string.Format("Couldn't load requested localization file: '{0}'", inFile) );
			textAsset = Resources.Load(ResolveResourceName(DEFAULT_LANGUAGE)) as TextAsset;
		}

		var reader = new JsonFx.Json.JsonReader(textAsset.text);
		Dictionary<string, string> map = reader.Deserialize<Dictionary<string, string>>();
		return map;
	}

	public static string ResolveResourceName(string inLang) {
		return "LANG_" + inLang;
	}

	public static void SetLanguage(string inLang) {
		//==============
		// Localization note: An yield wouldn't work here if it was moved to profile, since profile doesn't extend monobehaviour
		//==============
		if (currentLang != inLang)
		{
			try
			{
				// Shows the object tagged ReloadLevel through its ActivateChildrenToggle; a
				// missing object or component only logs a warning, and the switch goes on.
				GameObject.FindGameObjectWithTag("ReloadLevel").GetComponent<ActivateChildrenToggle>().OnActivate();
			}
			catch (Exception e)
			{
				Debug.LogWarning("Exception showing reload level show: " + e);
			}
			// Must change before RebuildTextMaps, which reads the profile language to choose the
			// file.
			Profile.globals.language = inLang;
			// This kills any QA debug language hacks
			RebuildTextMaps();
			QuestManager.Localize();
			CheevoManager.Localize();
			DeathtipManager.Localize();
		}
	}

	public static void RebuildTextMaps()
	{
		// Unlike ClearTextMaps, rebuilds at once instead of on the next lookup.
		textMap = null;
		BuildTextMaps();
	}
}
