/*
 * Shows a weather icon above each registered tower as a particle, with one material for all icons
 * chosen by ResetWeather from the current weather. AddWeatherIcon collects towers. Update runs
 * while the debug display flag is on: it grows the particle pool to the list size and positions
 * particle i for tower i. ResetWeather also empties the list, so towers must be added again after
 * a weather change.
 */
using System.Collections.Generic;
using UnityEngine;
                                       // TowerProduction의 탑 리스트를 받아 현재 탑의 weather 상
public class CTowerWeatherIconEmitter : MonoBehaviour             // 태를 바인딩한다
{ 
    private ParticleEmitter PE;
    public Material matRangeUp;
    public Material matRangeDown;
    public Material matPowerUp;
    public Material matPowerDown;
    private List<TowerBase> towerList;
    private ParticleRenderer pRenderer;

    /// <summary>
    /// Rainy selects the power-down material, and Magnetic and Cloudy both select range-down; any
    /// other weather keeps the current material. matRangeUp and matPowerUp are not chosen here.
    /// </summary>
    public void ResetWeather(Weather wt)
    {
        if (Weather.Rainy == wt)
        {
            renderer.material = matPowerDown;
        }
        else if (Weather.Magnetic == wt)
        {
            renderer.material = matRangeDown;
        }
        else if (Weather.Cloudy == wt)
        {
            renderer.material = matRangeDown;
        }
        if (null != towerList)
        {
            towerList.Clear();
        }
    }
    public void AddWeatherIcon(TowerBase unit)
    {
        // The first call binds the emitter, clears its particles and creates the list; Update does
        // nothing until this has happened.
        if (PE == null)
        {
            PE = particleEmitter;
            PE.ClearParticles(); // 초기화 시켜야 particle gameobject가 파괴된다.
            towerList = new List<TowerBase>();
        }
        towerList.Add(unit);
    }

    public void Update()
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

        // Emits one invisible placeholder for each tower beyond the current particle count, e.g. 3
        // particles and 5 towers emit 2.
        int i = PE.particles.Length;

        for (; i < towerList.Count; i++)
        {
            PE.Emit(new Vector3(-99999f, -99999f, -99999f), Vector3.zero, 0f, 1f, Color.clear);
        }

        Particle[] alives = PE.particles;

        for (i = 0; i < towerList.Count; i++)
        {
            // Missing or destroyed towers are removed, and the index steps back to revisit the
            // slot.
            if (towerList[i] == null || towerList[i].GetTowerState() == TowerBase.TOWER_STATE.DESTORY)
            {
                towerList.RemoveAt(i);
                i--;
            }
            else if (towerList[i].GetTowerState() == TowerBase.TOWER_STATE.BUILD)
            {
                // Towers still in the BUILD state keep their entry, but their icon is hidden.
                alives[i].color = Color.clear;
                alives[i].position = new Vector3(-99999f, -99999f, -99999f);
                alives[i].size = 0f;
            }
            else
            {
                alives[i].color = new Color(1f, 1f, 1f, 1f);
                // The icon sits one unit above the tower, at half size and full white.
                alives[i].position = towerList[i].transform.position + Vector3.up;
                alives[i].size = 0.5f;
            }
        }

        // Particles beyond the tower count are hidden at zero size.
        for (; i < alives.Length; ++i)
        {
            alives[i].color = Color.clear;
            alives[i].position = new Vector3(-99999f, -99999f, -99999f);
            alives[i].size = 0f;
        }

        PE.particles = alives;
    }

}
