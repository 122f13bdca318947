using UnityEngine;

public class TowerFlame : TowerBase {
    
    private BulletFlame flame;
    private BoxCollider Boxcol;

     protected override void Start()
        {
            base.Start(); //TowerBase에서 호출되는 모든 초기화 로직 호출

            flame = transform.root.GetComponentInChildren<BulletFlame>();
            // Flame size follows attack range times its weight, taken once at start.
            flame.SetFrameRange(m_TowerTemplate.m_AttackMaxRange * attackRangeWeight); //불꽃 두께값 변경

            Boxcol = flame.GetComponentInChildren<BoxCollider>();
            Boxcol.enabled = false; //실제 몬스터와 충돌하는 불꽃 콜라이더 끔

        }

        protected override void AttackTarget()
        {
            // The hit collider is off until the first attack; from then on it stays on until the
            // tower enters DESTORY.
            Boxcol.enabled = true; //불길 블럭 실제 충돌 감지 콜라이더 일단 켬

            flame.RemoveInvalidUnit(); //불길이 켜졌을때, 유효하지않은 유닛 쳐냄 (불꽃이 붙어있는동안 이 유닛은 HP가 본체에서 충돌나는 부품으로 넘어가서 HP체크가 불가능함)
        
            //데미지 처리
            float attackPower = m_TowerTemplate.m_AttackPower * attackPowerWeight;
            DamageProperty prop = new DamageProperty();

            flame.AttackTargets(prop, attackPower); //불의 화염 범위내 유닛들 공격
            // Burn is added only for models whose last digit is 3 or more; m_Extension1 and
            // m_Extension2 are passed to the burn.
            if (m_TowerTemplate.m_ModelID % 10 >= 3) flame.InflictUnitBurn(m_TowerTemplate.m_Extension1, m_TowerTemplate.m_Extension2); //불붙는 버프 발생(속성이 붙어있는 불로만)
        }

    protected override void SetTowerStateAndTarget()
    {
        base.SetTowerStateAndTarget();

        // Turns the flame collider off when destroyed so monsters stop being hit.
        if (m_TowerState == TOWER_STATE.DESTORY)
        {
            Boxcol.enabled = false;
        }
    }
    
}
