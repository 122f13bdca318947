/*
 * Spawns stage-specific cruiser prefabs at start bases when a cruiser wave event fires.
 * CreateCruiserControl returns an instance only for stages on a fixed list. SetCruiser matches the
 * event location against the current map's start bases and spawns one cruiser per match, keeping
 * at most one instance per start base.
 */
using UnityEngine;
using System.Collections.Generic;

public class CruiserControl
{

	protected Dictionary<int, GameObject> cruiserInstanceMap;
	protected string cruiserResourcename = string.Empty;

    private CruiserControl()
    {
    }

	private CruiserControl(string stageName)
	{
		cruiserInstanceMap = new Dictionary<int, GameObject>();
		cruiserResourcename = "Cruise_" + stageName + "_";
	}

	public static CruiserControl CreateCruiserControl(string stageName)
	{
		if( IsCruiserSpawnable(stageName) )
        {
            return new CruiserControl(stageName);
        }
        else
        {
            return null;
        }
	}

	public void SetCruiser(WaveProperty prop, int waveCount, CMapTemplate currentMap)
	{
		// Only events whose m_EnemyID is below 1000 spawn anything, and every start base with a
		// matching index gets a cruiser.
		if( prop.m_EnemyID < 1000)
        {
			foreach(BaseInfo baseInfo in currentMap.StartbaseList)
            {
				if(baseInfo.StartBaseIndex == prop.m_Location)
                {
					SpawnCruiserByPosition(baseInfo.StartBaseIndex, waveCount);
                }
            }
        }

		return;
	}

	public void SpawnCruiserByPosition(int startBaseIndex, int waveCount)
    {
		GameObject cruiserPrefab = null;
		// The resource name is the prefix plus the two-digit base index, so stage Stage04 and base
		// 2 load Cruise_Stage04_02.
		string cruisePath   = cruiserResourcename + startBaseIndex.ToString("00");

		cruiserPrefab = Resources.Load(cruisePath) as GameObject;

		if(cruiserPrefab != null)
        {
			// A cruiser already at this base is told to play Leave and is removed from the map
			// before the new one is added, since Dictionary.Add throws on a duplicate key.
			if ( cruiserInstanceMap.ContainsKey(startBaseIndex) ) 
			{
				cruiserInstanceMap[startBaseIndex].GetComponent<CruiseAnimation>().PlayCruiserAnimation("Leave");			
				cruiserInstanceMap.Remove(startBaseIndex);		

			} 
			cruiserInstanceMap.Add( startBaseIndex, Object.Instantiate(cruiserPrefab, Vector3.zero, Quaternion.identity) as GameObject );

			cruiserInstanceMap[startBaseIndex].GetComponent<CruiseAnimation>().CruiseWaveNum = waveCount;
        }
        else
        {
            Debug.LogError("CruiserResource is not found");
        }
        
    }

	static bool IsCruiserSpawnable(string name)
	{

        return name.Equals("Stage01") || name.Equals("Stage04") || name.Equals("Stage06") || name.Equals("Stage14") || 
            name.Equals("Stage15") || name.Equals("Stage16") || name.Equals("Stage17") || name.Equals("Stage21") || 
            name.Equals("Stage22");

    }
}
