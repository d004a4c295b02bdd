/*
 * Models achievements and the groups that track their progress. A Cheevo reads its progress from
 * the CheevoGroup registered for its type in CheevoManager.groupMap, and a group keeps no score
 * itself but reads and writes it through delegates given at construction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Cheevo {
	private const string DEFAULT_TITLE_KEY = "DEFAULT_CHEEVO_TITLE";
	private const string DEFAULT_DESCRIPTION_KEY = "DEFAULT_CHEEVO_DESCRIPTION";

	public int ID { get; private set; }
	public CheevoType type { get; private set; }
	public int required { get; private set; }
	/// <summary>
	/// Read live through the group's getter on every access, so a group must be registered for this
	/// type.
	/// </summary>
	public int current { get { return CheevoManager.groupMap[type].getter(); } }
	public readonly string titleKey;
	public string title { get; protected set; }
	public string description { get; protected set; }
	public Texture2D picture { get; protected set; }

	public bool isProfileUnlocked { get { return Profile.current.cheevos.Contains(ID); } }
	/// <summary>
	/// Float division avoids integer truncation; current 3 of required 4 gives 0.75, and 6 of 4
	/// clamps to 1.
	/// </summary>
	public float percent { get { return Mathf.Clamp01((current * 1f) / (required * 1f)); } }

	public Cheevo(int inID, CheevoType inType, int inRequired, string inTitleKey) {
		ID = inID;
		required = inRequired;
		type = inType;
		titleKey = inTitleKey;
		picture = CheevoIconHandler.GetIconByName(inTitleKey);
	}
	public void Localize() {
		title = Localizer.GiveText(titleKey, DEFAULT_TITLE_KEY);
		description = Localizer.GiveText(titleKey + "_DESC", DEFAULT_DESCRIPTION_KEY);
		// The `n token becomes the required count; the `g token is filled only when a group exists
		// for this type.
		description = Localizer.ReplaceTokens(description, "`n", required);
		CheevoGroup g;
		if(CheevoManager.groupMap.TryGetValue(type, out g)) {
			description = Localizer.ReplaceTokens(description, "`g", g.scoreGate);
		}
	}
}

public class CheevoGroup {
	public CheevoType type { get; private set; }
	public int scoreGate { get; private set; }
	public int score {
		get { return getter(); }
		private set { setter(value); }
	}
	public Action<int> setter { get; private set; }
	public Func<int> getter { get; private set; }

	public List<Cheevo> cheevos { get; private set; }

	public CheevoGroup(CheevoType inType, int inGate, Action<int> inSetter, Func<int> inGetter) {
		type = inType;
		scoreGate = inGate;
		setter = inSetter;
		getter = inGetter;
		cheevos = new List<Cheevo>(3);
	}
	public void AddCheevo(Cheevo inCheevo) {
		cheevos.Add(inCheevo);
	}
	public void AddPoints(int inPoints) {
		// With a gate of zero or less the points accumulate; otherwise each call whose points
		// reach the gate adds one, so gate 100 counts 150 as 1 and 50 as 0.
		if(scoreGate <= 0) {
			score += inPoints;
		} else {
			if(scoreGate <= inPoints) {
				score += 1;
			}
		}
	}
}
