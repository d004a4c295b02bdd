using System;
using System.Collections.Generic;

/// <summary>
/// Death tip text per DamageType, read from the keys DEATHTIP_TITLE_ and DEATHTIP_MESSAGE_ plus the
/// type's name in capitals (e.g. DEATHTIP_TITLE_FALLING), with default keys for a type that has
/// none. Read once, and again by Localize after a language change.
/// </summary>
public static class DeathtipManager
{
	private const string DEFAULT_TITLE_KEY = "DEFAULT_DEATHTIP_TITLE";
	private const string DEFAULT_MESSAGE_KEY = "DEFAULT_DEATHTIP_MESSAGE";

	#region variables
	private static Dictionary<DamageType, string> mTitles;
	private static Dictionary<DamageType, string> mMessages;
	#endregion

	#region public methods
	public static string GetTitle(DamageType pType)
	{
		if(mTitles == null)
			Localize();
		return mTitles[pType];
	}

	public static string GetMessage(DamageType pType)
	{
		if(mMessages == null)
			Localize();
		return mMessages[pType];
	}

	public static void Localize()
	{
		mTitles = new Dictionary<DamageType, string>();
		mMessages = new Dictionary<DamageType, string>();

		foreach(DamageType type in Enum.GetValues(typeof(DamageType)))
		{
			string typeKey = type.ToString().ToUpper();
			mTitles[type] = Localizer.GiveText("DEATHTIP_TITLE_" + typeKey, DEFAULT_TITLE_KEY);
			mMessages[type] = Localizer.GiveText("DEATHTIP_MESSAGE_" + typeKey, DEFAULT_MESSAGE_KEY);
		}
	}
	#endregion
}
