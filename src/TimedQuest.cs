using System;
using UnityEngine;
public class TimedQuest : Quest
{
	private float tickDelay = 1.0f;
	
	public TimedQuest(LevelType pLevel, Quest.Type pType, Quest.Object pObject, int inReqEasy, int inReqMedium, int inReqHard, float inGreed, int inSetID) : base(pLevel, pType, pObject, inReqEasy, inReqMedium, inReqHard, inGreed, inSetID) {
		
	}
	
	public override void Tick() {
		tickDelay -= Time.deltaTime;
		if(tickDelay <= 0.0f) {
			++currentPoints;
			tickDelay = 1.0f;
		}
		base.Tick();
	}
}
