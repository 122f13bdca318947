/*
 * Slows units in range and raises AttackSpeedWeight to 1 + m_Extension2 on nearby towers outside
 * the EMPPOWERUP category. Neighbour ids live in aroundTowers, which SetArroundTower rebuilds at
 * Start and on each OnTowerConstructed event, and which OnTriggerEnter extends. Every 0.2 s,
 * EmpEffects slows observed units, reapplies the weight and drops ids the pool no longer resolves.
 * OnDestroy unsubscribes and sets the listed towers back to 1.0.
 */
using TowerRecords;
using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// EMPPOWERUP 타워
/// 몬스터의 속도를 늦추고 공격 주기가 더 빨라진 타워 주변에 있는타워들의 공격주기를 빠르게 만든다.
/// </summary>
public class TowerEmpAttackSpeed : TowerBase 
{
    /// <summary>
    /// Kept in ascending order, because OnTriggerEnter uses BinarySearch on it; every Add is
    /// followed by Sort.
    /// </summary>
    private List<int> aroundTowers = new List<int>();
    /// <summary>
    /// 초기실행 함수
    /// </summary>
    protected override void Start()
    {
        // This override does not call base.Start. SetArroundTower below reads m_TowerTemplate, so
        // it comes after these setup calls.
        SetTowerTempate();
        SetTowerEffect();

        TowerCollider tower_collide = transform.root.GetComponentInChildren<TowerCollider>();
        tower_collide.SetShield(tower_collide.transform);

        //타워 하나 재배치 될때마다 주변 보석타워 속도 증가 및 증가여부 판정 처리해줌
        SetArroundTower(null); //이 스크립트는 최초에 타워가 설치될 때의 주변을 계산하는 기능이 있습니다.
        // Only construction triggers a rebuild here; selling a tower does not.
        TowerPool.GetInstance.OnTowerConstructed += SetArroundTower;
        
    }

    /// <summary>
    /// 오브젝트가 파괴될때 호출 함수등록해둔것 삭제해줌
    /// </summary>
    protected override void OnDestroy()
    {
        // Unsubscribing first stops the pool from calling SetArroundTower on this component again.
        TowerPool.GetInstance.OnTowerConstructed -= SetArroundTower;

        TowerPool towerpool = TowerPool.GetInstance;
        TowerBase tower = null;

        foreach (int tower_id in aroundTowers)
        {
            tower = towerpool[tower_id];
            if (tower != null)
            {
                // Listed towers return to the neutral weight of 1.0. Ids the pool no longer
                // resolves are skipped.
                tower.AttackSpeedWeight = 1.0f;
            }
        }

        base.OnDestroy();
    }

    /// <summary>
    /// 타워의 범위안에 들어온 object들을 받아오는 함수
    /// </summary>
    /// <param name="other">범위안에 들어온 object</param>
    protected override void OnTriggerEnter(Collider other)
    {
        UnitBase unit = other.gameObject.GetComponent<UnitBase>();
        
        if (unit != null)
        {
            // Any living unit is observed; there is no monster-type check.
            if (!unit.IsUnitDie())
            {
                m_OberveUnitList.Add(unit.id);
                m_OberveUnitList.Sort();
            }
            
        }
        else
        {
            // 타워 속도 증감 처리
            if (other.gameObject.layer == LayerMask.NameToLayer("TowerRange2"))
            {
                TowerBase t = other.transform.root.GetComponentInChildren<TowerBase>();

                if (t != null)
                {
                    // towerModelID / 100 is the category, so model 305 is category 3. Towers in
                    // the EMPPOWERUP category are never boosted.
                    if (t.towerModelID / 100 != (int)(TowerRecords.TOWER_CATEGORY.EMPPOWERUP))
                    {
                        if (aroundTowers.BinarySearch(t.id) < 0)
                        {
                            //거리구한것 미리 대치해서 처리
                            float sqrdistance = Vector3.SqrMagnitude(transform.position - t.transform.position);
                            // Comparing squared distances avoids a square root. With range 3 the
                            // limit is 9, so a tower 2.5 away (6.25) is boosted and one 3.2 away
                            // (10.24) is not.
                            if (sqrdistance <= m_TowerTemplate.m_ObserveRange * m_TowerTemplate.m_ObserveRange) //범위 밖에 타워는 처리 제외
                            {
                                // The weight is applied at once rather than at the next tick. For
                                // example, an m_Extension2 of 0.25 gives a weight of 1.25.
                                t.AttackSpeedWeight = 1.0f + m_TowerTemplate.m_Extension2;
                                aroundTowers.Add(t.id);
                                aroundTowers.Sort();
                            }
                        }
                    }
                }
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
                // Only units are removed here; a tower collider leaving the trigger stays in
                // aroundTowers.
                m_OberveUnitList.Remove(unit.id);
            
            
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
        // The sound plays only when the effect object exists.
        if (m_TowerEffect != null)
        {
            m_TowerEffect.PlayEffect("0");
            if (m_TowerEffectSoundPlayer != null)
            {
                m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, false);
            }
        }
        
        m_AttackTime += deltaTime;

        if (m_AttackTime >= 0.2f)
        {
            UnitPool unitpool = UnitPool.GetInstance;
            UnitBase unit = null;

            foreach (int unitid in m_OberveUnitList)
            {
                unit = unitpool[unitid];
                //이펙트처리
                unit.SetSecondState(UnitBase.SECOND_STATE.DOWNSPEED, m_TowerTemplate.m_Extension1, 0.3f);
            }

            // Looping over a copy lets ids be removed from aroundTowers inside the loop. Removing
            // from a List while enumerating it directly throws InvalidOperationException.
            int[] clone_id_list_arr = aroundTowers.ToArray();

            TowerPool towerpool = TowerPool.GetInstance;
            TowerBase tower = null;

            foreach (int tower_id in clone_id_list_arr)
            {
                tower = towerpool[tower_id];

                if (tower != null)
                {
                    tower.AttackSpeedWeight = 1.0f + m_TowerTemplate.m_Extension2;
                }
                else
                    aroundTowers.Remove(tower_id);
            }

            m_AttackTime -= 0.2f;
        }
    }

    /// <summary>
    /// 주변 타워 체크 함수 (빈번하게 발생하는것 방지해야 함)
    /// </summary>
    /// <param name="__t">재배치된 Tower </param>
    public void SetArroundTower(TowerBase __t)
    {
        // Rebuilds the list from scratch from every tower in the pool, whichever tower raised the
        // event. No weights are set here; listed towers get theirs at the next 0.2 s tick in
        // EmpEffects.
        aroundTowers.Clear();

        TowerPool towerpool = TowerPool.GetInstance;
        Dictionary<int, TowerBase>.ValueCollection Towers = towerpool.GetTowerList();

        Vector3 towerPos = Vector3.zero;
        float sqrRange = m_TowerTemplate.m_ObserveRange * m_TowerTemplate.m_ObserveRange;

        foreach (TowerBase tower in Towers)
        {
            if (tower.towerModelID / 100 != (int)(TOWER_CATEGORY.EMPPOWERUP))
            {
                towerPos = tower.transform.position;
                // This is the same squared-range test as in OnTriggerEnter, measured from this
                // tower's position.
                if (Vector3.SqrMagnitude(towerPos - transform.position) <= sqrRange)
                {
                    aroundTowers.Add(tower.id);
                    aroundTowers.Sort();
                }
            }
        }
    }

}
