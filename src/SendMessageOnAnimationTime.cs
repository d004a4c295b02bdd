/*
 * At Start, attaches an animation event to the configured clip and calls the inherited Send when
 * that event fires. Each instance tags its event with a key built from the clip name and a static
 * per-name counter. OnAnimationTime ignores calls that carry another instance's key. The event
 * time is either a fraction of the clip length or a parsed time string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// We don't really have a way to sync up animation messages right now.
/// This creates an animation event that will call back to here with a unique key.
/// You can put multiple instances on a single animation.
/// </summary>
public class SendMessageOnAnimationTime : SendMessageToTargets {
	[SerializeField]
	AnimationClip animationClip;
	Animation animation;
	string key;
	[SerializeField]
	bool normalized = true;
	[SerializeField]
	string timeValue = "1";
	static Dictionary<string, int> mCountMap = new Dictionary<string, int>();

	#region private
	/// <summary>
	/// The counter lasts for the whole application: the first two calls for a clip named Jump
	/// return Jump0 and Jump1.
	/// </summary>
	static string GetIndividualKey(string pKey) {
		if (!mCountMap.ContainsKey(pKey))
			mCountMap.Add(pKey, 0);
		int count = mCountMap[pKey];
		mCountMap[pKey]++;
		return pKey + count;
	}

	/// <summary>
	/// "1.5" gives 1.5, "1:30" gives 1 + 30/60 = 1.5, and "2:3:30" gives 2*60 + 3 + 0.5 = 123.5.
	/// With four or more parts only the first counts, and any parse failure becomes a plain
	/// Exception.
	/// </summary>
	public static float ToSeconds(string timeStr) {
		try {
			string[] times = timeStr.Split(new char[] { ':' });
			float value = Convert.ToSingle(times[0], CultureInfo.InvariantCulture);
			if (times.Length == 2)
				value += Convert.ToSingle(times[1], CultureInfo.InvariantCulture) / 60;
			else if (times.Length == 3) {
				value *= 60;
				value += Convert.ToSingle(times[1], CultureInfo.InvariantCulture);
				value += Convert.ToSingle(times[2], CultureInfo.InvariantCulture) / 60;
			}
			return value;
		} catch {
			throw new Exception("Could not parse time value.");
		}
	}

	void Start() {
		animation = gameObject.GetComponent<Animation>();
		if (!animation) {
			animation = gameObject.AddComponent<Animation>();
		}
		if (animation.GetClip(animationClip.name) == null) {
			animation.AddClip(animationClip, animationClip.name);
		}
		AnimationClip clip = animation.GetClip(animationClip.name);
		AnimationEvent ev = new AnimationEvent();
		ev.functionName = "OnAnimationTime";
		ev.stringParameter = key = GetIndividualKey(animationClip.name);
		ev.time = GetTime();
		clip.AddEvent(ev);
	}

	float GetTime() {
		// E.g. timeValue "0.5" on a 2-second clip puts the event at 1 second.
		if (normalized)
			return Convert.ToSingle(timeValue, CultureInfo.InvariantCulture) * animationClip.length;
		else
			return ToSeconds(timeValue);
	}

	void OnAnimationTime(string pKey) {
		if (enabled && key == pKey)
			Send();
	}
	#endregion
}
