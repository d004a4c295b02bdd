using System;
using UnityEngine;

/// <summary>
/// General Zone Effect Class, will perform an action when
/// Kovo enters or exits, or stays.
/// </summary>
public abstract class ZoneEffect : MonoBehaviour
{
	/// <summary>
	/// Called when KovoCollision has been detected entering this zone.
	/// </summary>
	/// <param name="inKovo">
	/// Access to common Kovo Scripts <see cref="KovoCollision"/>
	/// </param>
	/// <returns>
	/// Effect should return true if should continue spying ZoneStay <see cref="System.Boolean"/>
	/// </returns>
	public virtual bool ZoneEnter(KovoCollision inKovo)
	{
		// Default: no ZoneStay calls.
		return false;
	}
	
	/// <summary>
	/// Called when KovoCollision has been detected exiting this zone.
	/// </summary>
	/// <param name="inKovo">
	/// Access to common Kovo Scripts <see cref="KovoCollision"/>
	/// </param>
	public virtual void ZoneExit(KovoCollision inKovo)
	{}
	
	/// <summary>
	/// Called when KovoCollision has been detected inside this zone.
	/// </summary>
	/// <param name="inKovo">
	/// Access to common Kovo Scripts <see cref="KovoCollision"/>
	/// </param>
	public virtual void ZoneStay(KovoCollision inKovo)
	{}
}
