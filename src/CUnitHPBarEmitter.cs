/*
 * Draws a bar for each registered unit as a particle. The unit's energy ratio goes into red, its
 * shield ratio into green, a fixed 1 into blue, and alpha is 0. AddHPBar only collects units.
 * Update runs while the debug display flag is on: it tops the particle pool up to the list size,
 * drops units that are gone or out of energy, writes particle i for unit i and hides the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUnitHPBarEmitter : MonoBehaviour
{
    private static readonly Vector3 OFFSCREEN_POS = new Vector3(-99999f, -99999f, -99999f);
    private static readonly Vector3 YAXISMODIFIER = new Vector3(0f, 0.2f, 0f);
    private List<UnitBase> unitList;
    private ParticleEmitter PE;
    private ParticleRenderer pRenderer;
    /// <summary>
    /// Per-unit scratch values, reset for each unit inside Update.
    /// </summary>
    private float unitShieldRatio = 0f;
    private float unitEnergyRatio = 0f;
    private float hpLevelRate = 1f;

    public void AddHPBar(UnitBase unit)
    {
        if (PE == null)
        {
            PE = particleEmitter;
            PE.ClearParticles(); // 초기화 시켜야 particle gameobject가 파괴된다.
            unitList = new List<UnitBase>();
        }
        unitList.Add(unit);
    }

    public void Update()									// (병목 수 가중치) * O(n)
    {
        if (!PE)	// 컴포넌트가 삭제되면 null이 된다.
        {
            return;
        }

        if (!pRenderer)
        {
            pRenderer = GetComponent<ParticleRenderer>();
        }

        pRenderer.enabled = GameContext.GetInstance.ShowDebugInfo;
        if (!pRenderer.enabled)
        {
            return;
        }

        int i = PE.particles.Length;

        // Adds invisible placeholders until there is at least one particle per listed unit.
        for (; i < unitList.Count; i++)
        {
            PE.Emit(OFFSCREEN_POS, Vector3.zero, 0f, 1f, Color.clear);
        }

        Particle[] alives = PE.particles;

        for (i = 0; i < unitList.Count; i++)
        {
            
            // Units with energy at or below zero count as destroyed and leave the list.
            if (unitList[i] == null || unitList[i].m_UnitEnegy <= 0f) // destroy!
            {
                unitList.RemoveAt(i);
                i--;
                continue;
            }

            unitShieldRatio = 0f;

            // A zero maximum leaves the ratio at 0 instead of dividing by zero.
            if (unitList[i].m_MaxUnitShield != 0f)
            {
                unitShieldRatio = unitList[i].m_UnitShield / unitList[i].m_MaxUnitShield;
            }

            unitEnergyRatio = 0f;
           
            if(unitList[i].m_MaxUnitEnegy != 0)
            {
                // Example: energy 45 of 60 gives red 0.75.
                unitEnergyRatio = unitList[i].m_UnitEnegy/unitList[i].m_MaxUnitEnegy;
            }

            hpLevelRate = 1f;
            alives[i].color = new Color(unitEnergyRatio, unitShieldRatio, hpLevelRate, 0f);

            // Takes the unit's position plus twice the offset to its centre weight, then 0.2 up;
            // position (0,0,0) and centre (0,1,0) give (0,2.2,0).
            alives[i].position = unitList[i].transform.position + (unitList[i].getCenterWeight() - unitList[i].transform.position) * 2f + YAXISMODIFIER;
            
            
            alives[i].size = 0.5f;
        }

        for (; i < alives.Length; i++)
        {
            alives[i].color = Color.clear;
            alives[i].position = OFFSCREEN_POS;
            alives[i].size = 0f;
        }
        
        // Writes the edited copy back so the particle changes take effect.
        PE.particles = alives;
    }
}
