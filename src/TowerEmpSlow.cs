/*
 * Slows monsters inside the trigger range every 0.2 s, and stops its attack sound once the current
 * stage is cleared. The trigger callbacks keep a sorted list of monster ids, and
 * SetTowerStateAndTarget prunes it in the IDLE, OBSERVE and ATTACK states. In those states
 * DoAction drives EmpEffects. Destruction is started in DoAction and played out in
 * SetTowerAnimation.
 */
using UnityEngine;
using TowerRecords;
using MonsterRecords;
/// <summary>
/// Slow타워
/// 몬스터를 공격하고 주변 몬스터들의 스피드를 낮춘다.
/// </summary>
public class TowerEmpSlow : TowerBase 
{

    /// <summary>
    /// 타워의 범위안에 들어온 object들을 받아오는 함수
    /// </summary>
    /// <param name="other">범위안에 들어온 object</param>
    protected override void OnTriggerEnter(Collider other)
    {
        UnitBase unit = other.gameObject.GetComponent<UnitBase>();

        // Only living units of type MONSTER are stored. Ids are not checked for duplicates.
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
                // Only the first matching id is removed. An id never added is not found and
                // nothing changes.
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
                // plays TowerDestroyProcess while the flag is true and clears it when that call
                // finishes.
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

        m_AttackTime += deltaTime;

        if (m_TowerEffect != null)
        {
            m_TowerEffect.PlayEffect("0");
        }
        if (m_TowerEffectSoundPlayer != null)
        {
            CStageBase stage = GameContext.GetInstance.stage;
            if (stage == null)
            {
                // With a sound player present and no current stage, the method returns before the
                // slow tick. m_AttackTime has already grown, so the next frame that has a stage
                // can tick at once.
                return;
            }

            // Once the stage is cleared the sound is stopped rather than replayed, though the slow
            // keeps applying.
            if (stage.IsStageClear()) {
                m_TowerEffectSoundPlayer.Stop();
            }
            else {
                m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, false);
            }
        }

        // Subtracting 0.2 keeps the leftover. For example, 0.21 plus a 0.02 frame gives 0.23, one
        // tick fires, and 0.03 carries over.
        if (m_AttackTime >= 0.2f)
        {
            foreach (int unitid in m_OberveUnitList )
            {
                // A null lookup is skipped and its id stays in the list.
                unit = unitpool[unitid];
                //이펙트처리
                if (unit != null)
                {
                    unit.SetSecondState(UnitBase.SECOND_STATE.DOWNSPEED, m_TowerTemplate.m_Extension1, 0.3f);
                }
            }
            m_AttackTime -= 0.2f;
        }
    }
}
