/*
 * Tracks a shield flag that SetState reduces to exactly 1 or 0 for a set time. When Update sees
 * that time pass, it puts the flag back to 1.
 */
using UnityEngine;

public class SecondStateInvalidityShild : SecondState {

	public SecondStateInvalidityShild() {
		value = 1;
	}

	public override void SetState(float value, float setTime) {
		if(value != 1) this.value = 0;
		else this.value = 1;
		
		if(setTime < 0) endTime = 0;
		else endTime = setTime;
		
		currentTime = 0;

	}
	
	public override bool Update(UnitBase unit, float deltaTime) {
		if(!base.Update(unit, deltaTime)) return false;
		
		currentTime += deltaTime;
		
		if(currentTime > endTime) {
			currentTime = 0;
			endTime = 0;
			value = 1;
		}
		
		return true;
	}
}
