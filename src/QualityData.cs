/*
 * Stores display options for JSON persistence: vsync count, quality level, windowed flag and
 * screen resolution. Each property setter pushes the change to OptionsManager as soon as it is
 * made. ResolutionEXT is a serializable width and height pair that converts to and from Unity's
 * Resolution and parses text such as 640x360.
 */
using System;
using UnityEngine;
using JsonFx.Json;

[JsonOptIn]
public class ResolutionEXT
{
	[JsonOptIn] public int width;
	[JsonOptIn] public int height;
	
	public ResolutionEXT()
	{
		width = 0;
		height = 0;
	}
	
	public ResolutionEXT(int pWidth, int pHeight)
	{
		width = pWidth;
		height = pHeight;
	}
	
	public ResolutionEXT(Resolution pAssign)
	{
		width = pAssign.width;
		height = pAssign.height;
	}
	
	public override string ToString ()
	{
		return width.ToString() + " x " + height.ToString();
	}
	
	public bool Equals (ResolutionEXT second)
    {
		return (this.width == second.width &&
		        this.height == second.height);
    }
	
	public bool Equals (Resolution second)
    {
		return (this.width == second.width &&
		        this.height == second.height);
    }
	
	public static ResolutionEXT ToResolutionEXT(string pValue)
	{
		//ex. "640x360" or "640 x 360"
		ResolutionEXT result = new ResolutionEXT();
		// Splitting on both space and 'x' turns "640 x 360" into "640", "", "", "360", so only the
		// first and last pieces are read. On failure the error is logged and any field not yet
		// parsed stays 0.
		string[] strValue = pValue.Split(new char[] {' ', 'x'});
		try
		{
			result.width = Convert.ToInt32(strValue[0]);
			result.height = Convert.ToInt32(strValue[strValue.Length - 1]);
		}
		catch(Exception)
		{
			Debug.LogError("Could not parse string into a Resolution type.");
		}
		
		return result;
	}
	
	public Resolution ToResolution()
	{
		Resolution result = new Resolution();
		result.width = width;
		result.height = height;
		return result;
	}
}

[JsonOptIn]
public class QualityData
{
	/// <summary>
	/// Initial values come from the live settings at construction time.
	/// </summary>
	[JsonOptIn] int mVsync = QualitySettings.vSyncCount; // vsync count: 0 = off
	[JsonOptIn] int mLevel = 2; // the quality level (affects mostly shaders)
	[JsonOptIn] bool mWindowed; // whether we are in windowed mode or not
	[JsonOptIn] ResolutionEXT mResolution = new ResolutionEXT(Screen.currentResolution);
	
	[JsonOptIn] public bool windowed
	{
		get { return mWindowed; }
		set { mWindowed = value; OptionsManager.ApplyWindowed(mWindowed); }
	}
	
	[JsonOptIn] public int vsync
	{
		get { return mVsync; }
		// The value is clamped before it is applied, so 5 becomes 2 and -1 becomes 0.
		set { mVsync = Mathf.Clamp(value, 0, 2); OptionsManager.ApplyVsync(mVsync); }
	}
	
	[JsonOptIn] public int level
	{
		get { return mLevel; }
		set { mLevel = Mathf.Clamp(value, 0, QualitySettings.names.Length - 1); OptionsManager.ApplyQualityLevel(mLevel); }
	}
	
	[JsonOptIn] public ResolutionEXT resolution
	{
		get { return mResolution; }
		set 
		{
			// ResolutionEXT does not overload !=, so this compares references: a new instance of
			// equal size is still applied. It is applied as fullscreen when not windowed.
			if(resolution != value)
			{
				mResolution = value;
				OptionsManager.ApplyResolution(mResolution, !mWindowed);
			}
		}
	}
}
