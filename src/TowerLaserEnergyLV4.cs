/*
 * Keeps the target list sorted and free of duplicates under _lock, and binds two beam effects but
 * stretches only the second.
 */
using UnityEngine;

/// <summary>
/// 모선 레이
/// </summary>
public class TowerLaserEnergyLV4 : TowerLaserEnergy
{
    LaserEnergy _laserEnergy2;

    public override void AddTargetUnit(int unitID)
    {
        lock(_lock)
        {
            // BinarySearch gives correct results only on a sorted list, and the Sort after each
            // insert keeps the list sorted.
            if (m_TargetUnitList.BinarySearch(unitID) < 0)
            {
                m_TargetUnitList.Add(unitID);
                m_TargetUnitList.Sort();
            }
        }
    }

    public override void RemoveTargetUnit(int unitID)
    {
        lock(_lock)
        {
            m_TargetUnitList.Remove(unitID);
        }
    }

    protected override void SetLaserEnergy()
    {
        LaserEnergy[] energy =  transform.root.GetComponentsInChildren<LaserEnergy>();
        _laserEnergy = energy[0];

        _laserEnergy2 = energy[1];
        Vector3 originalScale = _laserEnergy2.transform.parent.localScale;
        // The second beam's length ignores attackRangeWeight and is one unit short of the range,
        // so range 6 gives a z scale of 5. At least two LaserEnergy components must exist under
        // the root, or the indexing fails.
        _laserEnergy2.transform.parent.localScale = new Vector3(originalScale.x, originalScale.y, m_TowerTemplate.m_AttackMaxRange - 1f );
    }
}
