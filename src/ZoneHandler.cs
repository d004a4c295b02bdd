using UnityEngine;
using System;

[AddComponentMenu("JALDANIX/Interactives/Misc/ZoneHandler")]
public class ZoneHandler : MonoBehaviour
{
	#region Storage
	
	private ZoneEffect[] effects;
	
	#endregion
	#region Methods
	
	/// <summary>
	/// Return if Kovo can be detected or not
	/// Detectability: true -- can't hide, false -- invisible
	/// </summary>
	public bool ZoneEnter(KovoCollision inKovo)
	{
		// until further testing, 
		// 		only set detectability false
		//		if all effects return false
		// Namely, CloakThingo SHOULD be able to make someone invisible
		
		bool isDetectable = false;
		for (int i=0; i<effects.Length; i++)
			isDetectable = effects[i].ZoneEnter(inKovo) || isDetectable;
		return isDetectable;
	}
	
	public void ZoneExit(KovoCollision inKovo)
	{
		ForEachEffect(e => e.ZoneExit(inKovo));
	}

	public void ZoneStay(KovoCollision inKovo)
	{
		ForEachEffect(e => e.ZoneStay(inKovo));
	}
	
	#endregion
	#region Helpers
	
	private void ForEachEffect(Action<ZoneEffect> inAction)
	{
		for (int i=0; i<effects.Length; i++)
			inAction(effects[i]);
	}
	
	private void Awake()
	{
		effects = GetComponentsInChildren<ZoneEffect>();
	}
	
	#endregion
}
