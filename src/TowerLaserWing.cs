/*
 * Fires a chaining laser: one timed shot at the current target, then a hop every 0.1 s to another
 * observed unit until the chain reaches its maximum length or a hop finds no living unit.
 * _chainCount selects the phase in Attack. _attackedUnit records the IDs already hit in this
 * chain, and _currentTargetPos is the last hit position that the next hop is searched from. Damage
 * is scaled by m_Extension2 once per earlier link. ID 0 stands for no unit in returned IDs and
 * cleared records.
 */
using UnityEngine;
using System;

public class TowerLaserWing : TowerBase
{
	private int _nextTargetID;
    private int _chainMaxCount;  //최대 레이저 연결공격 횟수
    private int _chainCount;  //레이저 연결공격 횟수
    private int[] _attackedUnit; //레이저 공격을 받은 유닛들 기록 , 연결공격에 이용
    private float chainTime; //레이저 연결공격 딜레이
    private float _chainMaxDistance = 4f;   //연결공격을 유지하기 위한 거리 혹은 연결시킬 유닛을 찾는 거리
    private Vector3 _currentTargetPos;
    private float _nextChainTime = 0.1f;

    protected override void Start()
    {
        base.Start();
        // The float template value is truncated, so 3.9 gives a chain of at most 3 hits.
        _chainMaxCount = (int)m_TowerTemplate.m_Extension1;
        _attackedUnit = new int[_chainMaxCount];
        for (int i = 0; i < _chainMaxCount; ++i)
        {
            _attackedUnit[i] = 0;
        }
    }

    /// <summary>
    /// Returns the first observed ID that IsValidTarget accepts and sets ATTACK. With nothing
    /// observed the tower goes IDLE. With nothing valid, it keeps ATTACK only while a chain is
    /// running and otherwise goes OBSERVE. Both non-chain cases clear the count and the trail
    /// effects, and 0 is returned.
    /// </summary>
    protected override int SetTargetUnit()
    {
        if (0 == m_OberveUnitList.Count)
        {
            lock(_lock)
            {
                m_TowerState = TOWER_STATE.IDLE;
                _chainCount = 0;

                //이펙트 정리
                foreach (TowerTrailFX m_TowerTail in m_TowerTrailEffect)
                {
                    m_TowerTail.DestroyEffect();
            }
            }
            return 0;
        }
        foreach (int unitID in m_OberveUnitList)
        {
            if (IsValidTarget(unitID))
            {
                lock(_lock)
                {
                m_TowerState = TOWER_STATE.ATTACK;
                }
                return unitID;
            }
        }

        if( m_OberveUnitList.Count > 0 )
        {
            lock(_lock)
            {
            if (0 < _chainCount)
            {
                m_TowerState = TOWER_STATE.ATTACK;
            }
            else
            {
                m_TowerState = TOWER_STATE.OBSERVE;
                _chainCount = 0;

                //이펙트 정리
                foreach (TowerTrailFX m_TowerTail in m_TowerTrailEffect)
                {
                    m_TowerTail.DestroyEffect();
                }
            }
        }
        }
        return 0;
    }

    protected override void Attack(float deltaTime)
    {
        if (0 == _chainCount)
        {
            m_AttackTime += deltaTime;

            // maxTime is the weighted interval between chains; for example, m_AttackSpeed 1.0 with
            // attackSpeedWeight 0.8 gives 0.8 s.
            float maxTime = m_TowerTemplate.m_AttackSpeed * attackSpeedWeight;
            if (maxTime <= m_AttackTime)
            {
                UnitBase Unit = UnitPool.GetInstance[m_TargetUnitID];
                if (null != Unit && false == Unit.IsUnitDie())
                {
                    if (true == rotationAxis.IsAttackAngle())
                    {
                        _nextTargetID = m_TargetUnitID;

                        foreach (TowerTrailFX m_TowerTail in m_TowerTrailEffect)
                        {
                            m_TowerTail.ShotLaserSingle(0, _nextTargetID);
                        }

                        AttackTarget();   //직접 불러라
                        AttackEffects();

                        isFire = true;

                        // Subtracting maxTime instead of zeroing keeps the overshoot, so frame
                        // rounding does not delay the next chain.
                        m_AttackTime = m_AttackTime - maxTime;
                    }
                    else
                    {
                        // 공격 범위 안에 들어왔지만 레이저가 타겟을 향하지 않은 상태라면,
                        // deltaTiem을 더하지 않고 maxTime만큼 만들어 놓으면
                        // 각도가 맞는 순간 바로 공격힐 수 있다.
                        m_AttackTime = maxTime;
                    }
                }
                else
                {
                    // The dead or missing target is dropped from the observed list, and the
                    // observed ID falls back to the first remaining unit or 0, before
                    // SetTargetUnit picks a new target.
                    lock(_lock)
                    {
                        m_OberveUnitList.Remove(m_TargetUnitID);
                        m_TargetUnitID = 0;
                        if( 0 < m_OberveUnitList.Count )
                        {
                            m_ObserveUnitID = m_OberveUnitList[0];
                        }
                        else
                        {
                            m_ObserveUnitID =0;
                        }
                    }
                    m_TargetUnitID = SetTargetUnit();
                    // The new target is fired at in the same frame when the turret angle already
                    // allows it.
                    if (0 != m_TargetUnitID && true == rotationAxis.IsAttackAngle(m_TargetUnitID))
                    {
                        m_ObserveUnitID = _nextTargetID = m_TargetUnitID;

                        foreach (TowerTrailFX m_TowerTail in m_TowerTrailEffect)
                        {
                            m_TowerTail.ShotLaserSingle(0, _nextTargetID);
                        }
                        AttackTarget();   //직접 불러라
                        isFire = true;

                        m_AttackTime = m_AttackTime - maxTime;
                    }
                    else
                    {
                        // 공격 범위 안에 들어왔지만 레이저가 타겟을 향하지 않은 상태라면,
                        // deltaTiem을 더하지 않고 maxTime만큼 만들어 놓으면
                        // 각도가 맞는 순간 바로 공격힐 수 있다.
                        m_AttackTime = maxTime;
                    }
                }
            }
        }
        else if (_chainCount < _chainMaxCount)
        {
            // Between the first hit and the last, one hop runs every _nextChainTime seconds, and
            // the remainder is carried by subtracting rather than zeroing.
            chainTime += deltaTime;
            if (_nextChainTime <= chainTime)
            {
                int prevTargetID = _nextTargetID;
                _nextTargetID = FindChainUnit();

                UnitBase Unit = UnitPool.GetInstance[_nextTargetID];
                if (null != Unit && false == Unit.IsUnitDie())
                {
                    foreach (TowerTrailFX m_TowerTail in m_TowerTrailEffect)
                    {
                        m_TowerTail.ShotLaserSingle(prevTargetID, _nextTargetID);
                    }
                    AttackTarget();   //직접 불러라
                }
                else
                {
                    // When the found unit is missing or dead, the chain ends early: the hit
                    // records, count and position are cleared and the trails destroyed, so the
                    // next call starts a new timed shot.
                    for (int i = 0; i < _chainMaxCount; ++i)
                    {
                        _attackedUnit[i] = 0;
                    }

                    _chainCount = 0;
                    _currentTargetPos = Vector3.zero;

                    //이펙트 정리
                    foreach (TowerTrailFX m_TowerTail in m_TowerTrailEffect)
                    {
                        m_TowerTail.DestroyEffect();
                    }

                }
                chainTime -= _nextChainTime;
            }
        }
        else
        {
            // A full chain is reset the same way. m_AttackTime does not advance during hops, so
            // the next shot waits out the rest of its interval from the carried remainder.
            for (int i = 0; i < _chainMaxCount; ++i)
            {
                _attackedUnit[i] = 0;
            }
            _chainCount = 0;
            _currentTargetPos = Vector3.zero;

            //이펙트 정리
            foreach (TowerTrailFX m_TowerTail in m_TowerTrailEffect)
            {
                m_TowerTail.DestroyEffect();
            }
        }
    }

    protected override void AttackTarget()
    {
        UnitBase targetUnit = UnitPool.GetInstance[_nextTargetID];

        if (null != targetUnit)
        {
            _currentTargetPos = targetUnit.transform.position;

            IDamageReceiver damageReceiver = targetUnit as IDamageReceiver;
            if (null != damageReceiver)
            {
                DamageProperty damageProperty = new DamageProperty();
                float totalDamage = m_TowerTemplate.m_AttackPower * attackPowerWeight;
                // Damage scales geometrically with the chain position. With power 100 and
                // m_Extension2 0.8, the first hit deals 100, the second 80 and the third 64.
                for (int i = 0; i < _chainCount; ++i)
                {
                    totalDamage *= m_TowerTemplate.m_Extension2;
                }
                damageProperty.SetDamageProperty(totalDamage, towerModelID, targetUnit.m_UnitTemplate.m_SizeType, targetUnit.m_UnitTemplate.m_Shild, targetUnit.m_UnitTemplate.m_ShellType);
                damageReceiver.ApplyDamage(damageProperty);

                if (null != m_UnitDamageEffect)
                {
                    m_UnitDamageEffect.PlayEffect(_nextTargetID);
                }
            }

            // The hit is recorded and the count advanced only when the unit exists; when it is
            // missing, the search position is cleared instead.
            _attackedUnit[_chainCount] = _nextTargetID;
            ++_chainCount;
        }
        else
        {
            _currentTargetPos = Vector3.zero;
        }
    }

    int FindChainUnit()
    {
        // Among living monsters in the observed list not yet hit in this chain, picks the one
        // farthest from the last hit position whose squared distance stays within
        // _chainMaxDistance, so 4 admits units up to 2 world units away. With candidates at
        // squared distances 1, 3.5 and 5, the unit at 3.5 is chosen. A unit at exactly that
        // position is never chosen, because the distance must exceed the starting maximum of 0,
        // and 0 is returned when nothing qualifies.
        UnitPool pool = UnitPool.GetInstance;

        UnitBase targetUnit;
        float maxDist = 0;
        int tempID = 0;
        foreach (int unitID in m_OberveUnitList)
        {
            //중복 검사
            bool _bChainUnit = false;
            for (int i = 0; i < _chainCount; ++i )
            {
                if (_attackedUnit[i] == unitID)
                {
                    _bChainUnit = true;
                    break;
                }
            }

            if (_bChainUnit)
            {
                continue;
            }
            //체크
            targetUnit = pool[unitID];
            if (null != targetUnit && (int)MonsterRecords.UNIT_TYPE.MONSTER == targetUnit.GetUnitType() && false == targetUnit.IsUnitDie())
            {
                float dist = Vector3.SqrMagnitude(targetUnit.transform.position - _currentTargetPos);
                if (dist <= _chainMaxDistance && maxDist < dist)
                {
                    maxDist = dist;
                    tempID = unitID;
                }
            }
        }

        return tempID;
    }
}
