/*
 * Draws a shadow particle under each registered walking unit, and does nothing while the
 * optimization manager is not usable. Update grows the pool, writes particle i for entry i, and
 * shrinks a dying unit's shadow before dropping its entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUnitShadowEmitter : MonoBehaviour
{
    private List<UnitShadowStruct> unitList;
    private ParticleEmitter PE;
    private ParticleRenderer pRenderer;

    public void AddUnitShadow(UnitWalking unit)
    {
        if (!OptimizationeManager.Instance.Usable)
            return;

        if (PE == null)
        {
            PE = particleEmitter;
            PE.ClearParticles(); // 초기화 시켜야 particle gameobject가 파괴된다.
            unitList = new List<UnitShadowStruct>();
        }

        UnitShadowStruct shadow;
        shadow.unit = unit;
        // size is a fade factor that starts at 1 and counts down to 0 after the unit dies.
        shadow.size = 1f;
        unitList.Add(shadow);
    }

    public void Update()
    {
        if (!PE || !OptimizationeManager.Instance.Usable)	// 컴포넌트가 삭제되면 null이 된다.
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
            // Entries are dropped once their unit is gone or their fade has reached 0.
            if (unitList[i].unit == null || unitList[i].size <= 0f) // destroy!
            {
                unitList.RemoveAt(i);
                i--;
                continue;
            }

            if (unitList[i].unit.IsUnitDie())
            {
                UnitShadowStruct shadow = unitList[i];

                // The factor drops by one per second, so the shadow is gone about a second after
                // death; the struct is copied, edited and stored back because list elements are
                // values.
                shadow.size = Mathf.Max(0f, unitList[i].size - Time.deltaTime);

                unitList[i] = shadow;
            }

            alives[i].color = Color.white;

            alives[i].position = unitList[i].unit.transform.position + new Vector3(0f, 0f, unitList[i].unit.shadowPositionZ);

            // The final size is the unit's shadowSize scaled by the fade factor, and the shadow is
            // offset along z by shadowPositionZ.
            alives[i].size = unitList[i].unit.shadowSize * unitList[i].size;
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
