/*
 * Feeds player state into the HUD every frame: Awake caches the health, rush and distance
 * components from KovoFinder's kovo, and Update pushes their values to the health bar and the
 * static label channels.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/UI/HUD/HUD")]
public class HUD : MonoBehaviour
{
	[SerializeField]
	HUDHealthBar healthBar;
	KovoHealth kovoHealth;
	KovoRush kovoRush;
	KovoDistanceMilestones kovoDistanceMilestones;

	void Awake()
	{
		var kovo = KovoFinder.instance.kovo;
		kovoDistanceMilestones = kovo.GetComponent<KovoDistanceMilestones>();
		kovoHealth = kovo.GetComponent<KovoHealth>();
		kovoRush = kovo.GetComponent<KovoRush>();
	}

	/// <summary>
	/// Each Change returns early on an unchanged value, so pushing every frame only redraws on real
	/// changes.
	/// </summary>
	void Update()
	{
		healthBar.Change(kovoHealth.percent);
        HUDBrakeBar.Change(kovoRush.brakePercent);
		HUDTime.Change(kovoDistanceMilestones.elapsedTime);
		HUDDistance.Change(kovoDistanceMilestones.currentDistance);
	}
}
