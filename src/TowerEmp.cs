/*
 * Slows every monster inside this tower's trigger range. The trigger callbacks keep
 * m_OberveUnitList, a sorted list of monster ids. In the IDLE, OBSERVE and ATTACK states,
 * SetTowerStateAndTarget prunes the list through RemoveDestroedTarget, and DoAction runs
 * EmpEffects. EmpEffects applies a DOWNSPEED state to each listed unit every 0.2 s. Destruction is
 * started in DoAction and played out in SetTowerAnimation.
 */
using UnityEngine;
using TowerRecords;
using MonsterRecords;

/// <summary>
/// Emp 타워
/// 주변에 있는 몬스터의 스피드를 감소시킨다.
/// </summary>
public class TowerEmp : TowerBase 
{
    /// <summary>
    /// 타워의 범위안에 들어온 object들을 받아오는 함수
    /// </summary>
    /// <param name="other">범위안에 들어온 object</param>
    protected override void OnTriggerEnter(Collider other)
    {
        UnitBase unit = other.gameObject.GetComponent<UnitBase>();
        
        // Dead units and colliders without UnitBase are ignored, and only UNIT_TYPE.MONSTER ids
        // are stored. No duplicate check is made, so the same id can be listed twice.
        if (unit != null && !unit.IsUnitDie())
        {
            int unitType = unit.GetUnitType();

            if (unitType == (int)MonsterRecords.UNIT_TYPE.MONSTER)
            {
                m_OberveUnitList.Add(unit.id);
                m_OberveUnitList.Sort();
            }

        }

    }

    /// <summary>
    /// 타워의 범위안에서 빠져나간 object들을 받아오는 함수
    /// </summary>
    /// <param name="other">타워의 범위 밖으로 나간 object</param>
    protected override void OnTriggerExit(Collider other)
    {
        UnitBase unit = other.gameObject.GetComponent<UnitBase>();

        if (unit != null)
        {
            lock (_lock)
            {
                // List.Remove drops only the first matching id. Exit does not check unit type, so
                // an id that was never added is simply not found.
                m_OberveUnitList.Remove(unit.id);
            }
        }
    }

    /// <summary>
    /// Tower의 STATE을 체크하여 골라냄
    /// </summary>
    protected override void SetTowerStateAndTarget()
    {
        switch (m_TowerState)
        {
            case TOWER_STATE.BUILD:
                break;
            case TOWER_STATE.IDLE:
            case TOWER_STATE.OBSERVE:
            case TOWER_STATE.ATTACK:
                RemoveDestroedTarget();
                break;
            case TOWER_STATE.DESTORY:

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// STATE별로 유닛 처리.
    /// </summary>
    protected override void DoAction()
    {
        switch (m_TowerState)
        {
            case TOWER_STATE.BUILD:
                break;
            case TOWER_STATE.IDLE:
            case TOWER_STATE.OBSERVE:
            case TOWER_STATE.ATTACK:
                EmpEffects(Time.deltaTime);
                break;
            case TOWER_STATE.DESTORY:
                // DestroyTower is called only while IsDestroyTower is false. SetTowerAnimation
                // runs TowerDestroyProcess while the flag is true, and clears it once that call
                // returns true.
                if (!IsDestroyTower)
                {
                    DestroyTower();
                }
                break;
            default:
                break;
        }
        
    }

    /// <summary>
    /// 타워 애니메이션을 조정함
    /// </summary>
    protected override void SetTowerAnimation()
    {
        switch (m_TowerState)
        {
            case TOWER_STATE.BUILD:
                TowerBuildingProcess();
                break;
            case TOWER_STATE.DESTORY:
                if (IsDestroyTower)
                {
                    if (TowerDestroyProcess())
                    {
                        IsDestroyTower = false;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Tower의 Attack이펙트 조정하는 함수
    /// </summary>
    /// <param name="deltaTime"></param>
    private void EmpEffects(float deltaTime)
    {
        UnitPool unitpool = UnitPool.GetInstance;
        UnitBase unit = null;

        // The effect and sound fire on every active frame; only the slow itself waits for this
        // accumulator.
        m_AttackTime += deltaTime;

       if (m_TowerEffect != null)
        {
            m_TowerEffect.PlayEffect("0");
       }
       if (m_TowerEffectSoundPlayer != null)
       {
           m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, false);
       }

        // Subtracting 0.2 instead of zeroing keeps the leftover time. For example, 0.19 plus a
        // 0.03 frame gives 0.22, so one tick fires and 0.02 carries over. Only one tick fires per
        // frame: a 0.5 s frame from zero fires once and carries 0.3.
        if (m_AttackTime >= 0.2f)
        {
            foreach (int unitid in m_OberveUnitList)
            {
                // An id whose lookup returns null is skipped and stays in the list.
                unit = unitpool[unitid];
                if (unit != null)
                {
                    //이펙트처리
                    unit.SetSecondState(UnitBase.SECOND_STATE.DOWNSPEED, m_TowerTemplate.m_Extension1, 0.3f);
                }
            }
            m_AttackTime -= 0.2f;
        }
    }
}
