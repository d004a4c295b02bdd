/*
 * On entry, tells the music manager to drop or restore the stems, as musicChange selects, and
 * returns false so no ZoneStay follows.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Interactives/Zones/ZoneMusicChange")]
[RequireComponent(typeof(ZoneHandler))]
public class ZoneMusicChange : ZoneEffect
{
	public MUSICCHANGE musicChange;
	
	public enum MUSICCHANGE
	{
		SPACEDROPSTEMS,
		SPACEUNDROPSTEMS
	}
	
	public override bool ZoneEnter(KovoCollision inKovo)
	{
		if(musicChange == MUSICCHANGE.SPACEDROPSTEMS) MusicManager.instance.DoDrop();
		else if(musicChange == MUSICCHANGE.SPACEUNDROPSTEMS) MusicManager.instance.UnDoDrop();
		
		return false;
	}
}
