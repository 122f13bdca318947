/*
 * Draws a shield particle around each registered walking unit while the optimization manager is
 * usable. Each entry keeps the unit's damage shield from registration. Update sizes the particle
 * by that shield's shieldSize. It fades the particle by the shield's alpha times a factor that
 * shrinks once the unit's shield value is gone.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUnitShieldEmitter : MonoBehaviour
{
    private List<UnitShieldStruct> unitList;
    
    private ParticleEmitter PE;
    private ParticleRenderer pRenderer;

    public void AddUnitShield(UnitWalking unit)
    {
        if (!OptimizationeManager.Instance.Usable)
            return;

        if (PE == null)
        {
            PE = particleEmitter;
            PE.ClearParticles(); // 초기화 시켜야 particle gameobject가 파괴된다.
            unitList = new List<UnitShieldStruct>();
        }

        UnitShieldStruct shieldInfo;
        shieldInfo.unit = unit;
        shieldInfo.size = 1f;
        // The damage shield is captured once here and read every frame in Update.
        shieldInfo.damageShield = unit.GetDamageShield();
        unitList.Add(shieldInfo);
    }
    
    public void Update()
    {
        if (!OptimizationeManager.Instance.Usable)
            return;

        if (!PE)	// 컴포넌트가 삭제되면 null이 된다.
        {
            return;
        }

        int i = PE.particles.Length;

        for (; i < unitList.Count; ++i)
        {
            PE.Emit(new Vector3(-99999f, -99999f, -99999f), Vector3.zero, 0f, 1f, Color.clear);
        }

        Particle[] alives = PE.particles;

        for (i = 0; i < unitList.Count; i++)
        {
            // An entry leaves the list when its unit or shield is missing, the unit has died, or
            // its fade has finished.
            if (unitList[i].unit == null || unitList[i].damageShield == null || unitList[i].unit.IsUnitDie() || unitList[i].size <= 0f) // destroy!
            {
                unitList.RemoveAt(i);
                i--;
                continue;
            }

            if (unitList[i].unit.m_UnitShield <= 0f)
            {
                UnitShieldStruct shieldInfo = unitList[i];

                // With no shield left, the factor drops by two per second, e.g. from 1 to 0 in
                // half a second, after which the entry is removed.
                shieldInfo.size = Mathf.Max(0f, unitList[i].size - Time.deltaTime * 2f);

                unitList[i] = shieldInfo;
            }

            // Example: alpha 0.8 and factor 0.5 give 0.4 in all four colour channels.
            float shild = unitList[i].damageShield.GetAlpha() * unitList[i].size;

            alives[i].color = new Color(shild, shild, shild, shild);

            // The particle is centred on the unit's centre weight.
            alives[i].position = unitList[i].unit.getCenterWeight();
            alives[i].size = unitList[i].damageShield.shieldSize;
        }

        for (; i < alives.Length; i++)
        {
            alives[i].color = Color.clear;
            alives[i].position = new Vector3(-99999f, -99999f, -99999f);
            alives[i].size = 0f;
        }

        PE.particles = alives;
    }
}
