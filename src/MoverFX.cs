/*
 * Adds warning and burst effects around the inherited reverse pause of a base mover. The warning
 * runs while the pause has under warnTime left; for example, with warnTime 0.5 and reverseDelay 1,
 * it runs while reverseCount is between 0.5 and 1. The first frame outside that window bursts
 * once, since only then is isWarnEnabled still set.
 */
using UnityEngine;

public class MoverFX : Mover 
{
	[SerializeField] ParticleEmitter warnEmitter;
	[SerializeField] ParticleEmitter burstEmitter;
	
	[SerializeField] SuperAudioSource burstSound;
	[SerializeField] SuperAudioSource warnSound;
	
	bool isWarnEnabled = false;
	
	[SerializeField] float warnTime = 0.5f;
	[SerializeField] int burstCount = 3;
	
	protected override void Update()
	{
		base.Update();
		
		if(reverseCount < reverseDelay && (reverseDelay - reverseCount) < warnTime)
		{
			SetWarnEnabled(true);
			if(warnSound != null && !warnSound.isPlaying)
			{
				warnSound.Play();
			}
		} 
		else
		{
			if(isWarnEnabled)
			{
				Burst();
			}
			SetWarnEnabled(false);
			
			if(warnSound != null) warnSound.Stop();
		}
	}
	
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		SetWarnEnabled(false);
		if(burstEmitter != null) burstEmitter.emit = false;
	}
	

	void SetWarnEnabled(bool inEnabled)
	{
		isWarnEnabled = inEnabled;
		if(warnEmitter != null) warnEmitter.emit = inEnabled;
	}
	
	void Burst()
	{
		if(burstEmitter != null)
		{
			burstEmitter.Emit(burstCount);
		}
		if(burstSound != null) burstSound.Play();
	}
}
