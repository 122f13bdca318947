/*
 * A tower-base plate model is spawned, plays one of its open, close or change clips, and drives
 * the tower or core on it each frame until the clip ends. PlayPlateAnimation places the plate at
 * the base's center and calls SetTimeToExecuteFunc, which records the end time in stage time and
 * picks the per-frame handler. Targets set with SetTargetTower or SetTargetCoreBase before the end
 * are what the handlers drive. Once stage time passes the end, the handler enables any target
 * tower and destroys the plate.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlateAnimation : MonoBehaviour {

	private delegate void PlateUpdateFunc();
	private PlateUpdateFunc plateUpdate;

	private TowerBase towerToEnable = null;
	private CoreBase    coreBaseToEnable = null;
	
	private float timeToOperateTowerFunc = 0;
	private string aniClipName;

	static Dictionary<string, int > ff;

	void UpdateByOpenAnimation()
	{
		if (timeToOperateTowerFunc < GameContext.GetInstance.gameData.StageTime)
		{
			if (towerToEnable)
			{
				towerToEnable.EnableTower();
			}
			
			Destroy(this.gameObject);
			return;

		}	
		if (towerToEnable || coreBaseToEnable)
		{
			float currentTime = GameContext.GetInstance.gameData.StageTime;
			// stopTime is the time since the clip started: the clip length minus the time still
			// left. For a 3 s clip with 1 s left, it is 2.
			float stopTime = animation[aniClipName].length - (timeToOperateTowerFunc - currentTime);
			if (stopTime > 1.2f)
			{
				// Building starts 1.2 s into the clip, so at 2 s elapsed the tower or core gets a
				// rebuild time of 0.8.
				float rebuildTime = stopTime - 1.2f;

				if (towerToEnable)
				{
					towerToEnable.TowerBuildingProcess(rebuildTime, 1.0f, 4.0f);
				}
				if (coreBaseToEnable)
				{
					coreBaseToEnable.CoreHandWrittenAnimationProcessOTL(rebuildTime); 
				}
			}
		}
	}

	void UpdateByChangeAngimation()
	{
		if (timeToOperateTowerFunc < GameContext.GetInstance.gameData.StageTime)
		{
			if (towerToEnable)
			{
				towerToEnable.EnableTower();
			}
			
			Destroy(this.gameObject);
			return;
		}	
		if (towerToEnable)
		{
			float currentTime = GameContext.GetInstance.gameData.StageTime;
			float stopTime = animation[aniClipName].length - (timeToOperateTowerFunc - currentTime);
			
			
			// The change clip waits 3 s before building starts and passes 5.0 instead of 4.0, so
			// at 4 s elapsed the rebuild time is 1.
			if (stopTime > 3f)
			{
				float rebuildTime = stopTime - 3f;
				
				towerToEnable.TowerBuildingProcess(rebuildTime, 1.0f, 5.0f);
			}
		}
	}

	public void OnCloseAnimationUpdate()
	{
		if (timeToOperateTowerFunc < GameContext.GetInstance.gameData.StageTime)
		{
			Destroy(this.gameObject);
		}	
	}

	public void SetTimeToExecuteFunc(string clipName)
	{
		// The end time is the current stage time plus the clip length, and all three handlers
		// compare stage time against it.
		timeToOperateTowerFunc = GameContext.GetInstance.gameData.StageTime + animation[clipName].length; 
		
		aniClipName = clipName;

		// Any other clip name leaves plateUpdate null, so Update does nothing for this plate.
		switch (aniClipName)
		{
		case "open":
			plateUpdate = UpdateByOpenAnimation;
			break;
		case "close":
			plateUpdate = OnCloseAnimationUpdate;
			break;
		case "change":
			plateUpdate = UpdateByChangeAngimation;
			break;
		}
	}

	public void SetTargetCoreBase(CoreBase core)
	{
		this.coreBaseToEnable = core;
	}
	
	public void SetTargetTower(TowerBase tower)
	{
		this.towerToEnable = tower;
	}

	// Update is called once per frame
	void Update () {
		if (plateUpdate != null)
		{
			plateUpdate();
		}
	}

	public static PlateAnimation PlayPlateAnimation(int plateIndex, string aniName)
	{
		// plateIndex selects an entry in the current map's BaseTower list, and the plate spawns at
		// that base's center.
		CBASE__ data = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().BaseTower[plateIndex];

		GameObject plate = (GameObject) GameObject.Instantiate(GameAssetManagers.GetInstance.propFactory.m_PropModels[1], data._v3PositionCenter, Quaternion.identity);

		plate.transform.parent = GameAssetManagers.GetInstance.ingameMapManager.m_NaviMapModel.transform;

		//Play Animation
		plate.transform.animation.Play(aniName);
		
		//Effect
		if (GameAssetManagers.GetInstance.effectFactory != null)
		{		
			// After the plate is parented to the map model, transform.root is that hierarchy's
			// root, so the effect is looked up there and not on the plate.
			IntervalPlayFX fx = plate.transform.root.GetComponent<IntervalPlayFX>();
			
			if (fx != null)
			{
				fx.SetEffect();			
				fx.PlayEffect();
				fx.DestroyEffect();
			}		
		}

		// The clip name passed here decides which handler runs each frame.
		PlateAnimation pla = plate.GetComponent<PlateAnimation>();

		pla.SetTimeToExecuteFunc(aniName);

		return pla;
	}
}
