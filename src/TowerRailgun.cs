/*
 * Fires an instant piercing shot from a point midway between the tower and its effect object
 * toward the target's center. It ray-casts the unit layer up to the scaled range and damages hit
 * units nearest first, each with a smaller falloff factor. It then spawns impact and shot effects.
 * The shot direction is kept in gunDirection for the impact rotation and for Update's movement of
 * the last shot effect.
 */
using UnityEngine;
using System;

public class TowerRailgun : TowerBase {

	protected Vector3 gunDirection; //발사 방향 -> 이동
	protected GameObject bulletEffect;//발사체 이펙트 -> 이동

	public TowerRailgun()
	{		
	}

	//발사
	protected override void AttackTarget(){		
		// 유닛 id로 유닛 찾기
		UnitBase TargetUnit = UnitPool.GetInstance[m_TargetUnitID];
		//타워위치
		Vector3 towerPosition = (base.transform.position+TowerEffect.transform.position)*0.5f;

		// Kept as a field because DamegeEffect and Update read it after this method returns.
		gunDirection = TargetUnit.getCenterWeight()-towerPosition;		
		gunDirection.Normalize();	

		//공격가능반경
		float range = m_TowerTemplate.m_AttackMaxRange * attackRangeWeight;		

		//ray
		RaycastHit[] hit = Physics.RaycastAll(towerPosition,gunDirection,range, 1 << LayerMask.NameToLayer("UnitNavi"));

		//크기가 가까운 순으로 정렬한다. 람다식 이용
		Array.Sort(hit,(RaycastHit hit1, RaycastHit hit2) => hit1.distance.CompareTo(hit2.distance));

		// The template float is truncated, so 2.9 allows 2 hits and anything below 1 allows none.
		// Ray hits with no UnitBase don't count.
		int maxHitCount = (int) m_TowerTemplate.m_Extension1;
		float damagePower = m_TowerTemplate.m_Extension2;
		int hitCount = 0;
		float power = 1f;



		//데미지 계산 구간
		for(int i=0; i<hit.Length; i++){			
			//ray에 의해 충돌된 객체에서 유닛을 찾는다.
			TargetUnit =  hit[i].transform.root.GetComponentInChildren<UnitBase>();

			//적이 있으면 적에게 공격.
			if(TargetUnit != null){
				if(hitCount >= maxHitCount)
				{
					break;
				}

				ApplyDamageToSingleUnit(TargetUnit, power);

				hitCount++;
				// Example: with m_Extension2 at 0.5, the first three units take 1, 0.5 and 0.25
				// times the base damage.
				power *= damagePower;

				//데미지 처리 이펙트 딜레이 없이 처리
				DamegeEffect(hit[i].transform.root, hit[i].transform.root.position);
			}//if
		}//for
		
		//총이펙트
		GunEffect(this.transform.position);
		
	}


	protected void ApplyDamageToSingleUnit(UnitBase unit, float power)
	{
		if(unit != null) { 
			IDamageReceiver Target = unit as IDamageReceiver; 
			if(Target != null)
			{ 
				DamageProperty damage = new DamageProperty(); 
				// Damage is attack power × tower power weight × falloff factor, tagged with the
				// unit template's size, shield and shell types.
				damage.SetDamageProperty( 
					m_TowerTemplate.m_AttackPower * attackPowerWeight * power,
					m_TowerTemplate.m_ModelID,
					unit.m_UnitTemplate.m_SizeType, 
					unit.m_UnitTemplate.m_Shild, 
					unit.m_UnitTemplate.m_ShellType
					); 
					
				Target.ApplyDamage(damage); 
			} //if 
		} //if 
	}
	
	
	//레일캐논 발사효과
	protected void GunEffect(Vector3 position){
		// Only model IDs 233 and 234 spawn a shot effect. Any other ID leaves bulletEffect
		// unchanged.
		if(m_TowerTemplate.m_ModelID == 233) {
			bulletEffect = Instantiate(Resources.Load("Bullet/fx_railgun_03"), TowerEffect.transform.position, Quaternion.identity) as GameObject;
		}
		else if(m_TowerTemplate.m_ModelID == 234) {
			bulletEffect = Instantiate(Resources.Load("Bullet/fx_railgun2_03"), TowerEffect.transform.position, Quaternion.identity) as GameObject;
		}
	}
		
	//데미지 처리 이펙트
	protected void DamegeEffect(Transform unit, Vector3 positon){
		GameObject DamageEffect = null;
		// Unlike GunEffect, every ID other than 233 gets the second impact prefab.
		if(m_TowerTemplate.m_ModelID == 233) {
			DamageEffect = Resources.Load("Bullet/fx_railgun_04") as GameObject;
		}
		else {
			DamageEffect = Resources.Load("Bullet/fx_railgun2_04") as GameObject;
		}
				//벡터사이의 각도를 구한다
		float value = Vector3.Angle(new Vector3(gunDirection.x, 0, gunDirection.z).normalized, new Vector3(1, 0, 0));
			
		//타워가 움직인 유닛보다 아래쪽에 있으면 역방향으로 돌린다
		Quaternion rotaion = Quaternion.identity;
		// Vector3.Angle is unsigned, so the yaw sign comes from comparing z. A direction along +z
		// gives 90, which becomes -90 when the hit's z exceeds the tower's.
		if(this.transform.position.z < positon.z){
			rotaion = Quaternion.Euler(new Vector3(0, -value, 0));
		}else{
			rotaion = Quaternion.Euler(new Vector3(0, value, 0));
		}
		GameObject DamegeEffect = Instantiate(DamageEffect, positon, rotaion) as GameObject;		

		//유닛을 찾았으면 붙여준다.
		if(unit != null){
			// Parenting to the unit's root makes the impact effect follow the moving unit.
			DamegeEffect.transform.parent = unit;
			
		}
	}
	
	
	protected override void Update () {
		base.Update();

		//발사체 이동
		if(bulletEffect){					
			// Moves 30 units per second along the last shot direction.
			bulletEffect.transform.position += gunDirection * Time.deltaTime * 30;
		}		
	}


}
