/*
 * Holds a timed status effect's strength and duration, with negative inputs clamped to zero.
 * Derived effects call the base Update first and skip their own timing when it returns false.
 */
using UnityEngine;

public class SecondState {
	protected float currentTime; 
	protected float endTime;
	protected float value;

	public float StateValue {
		get { return value; }
	}
	
	public virtual void SetState(float value, float setTime) {
		if(value < 0) this.value = 0;
		else this.value = value;
		
		if(setTime < 0) endTime = 0;
		else endTime = setTime;

		currentTime = 0;
	}

	public virtual void ClearState() {
		value = 0;
		endTime = 0;
		currentTime = 0;
	}

	public virtual bool Update(UnitBase unit, float deltaTime) {
		if(endTime == 0) return false;

		if(unit.IsUnitDie()) return false; // 유닛이 죽었음.

		return true;
	}
}
