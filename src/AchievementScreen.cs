/*
 * Rebuilds the achievement list each time the screen is shown, fills one entry per achievement and
 * writes an unlocked-of-total count.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementScreen : ScrollScreen<AchievementEntry>
{
	[SerializeField]
	private UILabel numberUnlocked;

	public override void Activate (bool pValue)
	{
		if (pValue)
			Awake ();
		base.Activate (pValue);
	}
	
	protected override void Awake ()
	{
		List<Cheevo> cheevos = CheevoManager.cheevos;
		length = cheevos.Count;
		
		base.Awake();
		
		int unlocked = 0;
		for (int i = 0; i < length; ++i)
		{
			list[i].Initialize (cheevos[i]);
			// An achievement counts as unlocked at full progress or when it is unlocked on the
			// profile.
			if (cheevos[i].percent >= 1.0f || cheevos[i].isProfileUnlocked)
				unlocked++;
		}
		
		string text = "[FFFFFF]" + Localizer.GiveText ("UI_CHEEVOS_UNLOCKCOUNT") + "[-]";
		text += " " + Localizer.GiveText ("UI_CHEEVO_UNLOCKLABEL");
		// Example: 3 unlocked out of 10 puts 3 in place of `x and 10 in place of `y.
		text = Localizer.ReplaceTokens (text, "`x", unlocked);
		text = Localizer.ReplaceTokens (text, "`y", length);
		numberUnlocked.text = text;
	}
}
