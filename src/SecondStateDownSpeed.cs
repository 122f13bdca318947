/*
 * Holds a slow factor clamped to 0..1. Once its set time has passed, Update returns it to 1, the
 * resting value the constructor sets.
 */
using UnityEngine;

public class SecondStateDownSpeed : SecondState {

	public SecondStateDownSpeed() {
		value = 1;
	}

	public override void SetState(float value, float setTime) {
		if(value < 0) this.value = 0;
		else if(value > 1) this.value = 1;
		else this.value = value;

		endTime = setTime;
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
