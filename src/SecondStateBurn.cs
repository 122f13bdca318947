/*
 * Deals damage over time. Repeated SetState calls keep the larger damage and the longer end time.
 * While the timer runs, Update deals value as damage every damageTickTime seconds.
 */
using UnityEngine;

public class SecondStateBurn : SecondState {
	
	private float damageTime; // 데미지를 입힌 시간
	private float damageTickTime = 1; // 데미지를 입히는 간격

	private DamageProperty dp = new DamageProperty();
	
	public SecondStateBurn() {
		// Starting at a full tick makes the first running Update deal damage at once.
		damageTime = damageTickTime;
	}

	public override void SetState(float value, float setTime) {
		if(value < 0) this.value = 0;
		else if(this.value < value) this.value = value;
		
		if(endTime < setTime) endTime = setTime;
		
		currentTime = 0;
	}

	public override bool Update(UnitBase unit, float deltaTime) {
		if(!base.Update(unit, deltaTime)) return false;

		currentTime += deltaTime;
		damageTime += deltaTime;

		if(currentTime <= endTime) {

			if(damageTickTime <= damageTime) {
				// 일정 시간 만큼 데미지를 입힌다.

				IDamageReceiver Target = unit as IDamageReceiver;

				dp.Damage = value;

				Target.ApplyDamage(dp);
				
				// Subtracting the tick keeps the leftover time, so a 1.3 s total leaves 0.3 s
				// toward the next tick.
				damageTime -= damageTickTime;
			}

		} else {
			dp.Damage = value = 0;
			endTime = 0;

			damageTime = damageTickTime;
		}

		return true;
	}
}
