/*
 * Moves a bullet in a straight line from a muzzle transform and resets it once it has covered its
 * computed distance. InitBullet sets position, direction, speed and remaining distance according
 * to the target type. Update advances the bullet each frame, scaled by game speed. Once the
 * distance runs out, Update calls InitBullet again with the stored ids and deactivates the object.
 * Caller must be assigned before core or tower targets are used.
 */
using UnityEngine;

public class SimpleBullet : MonoBehaviour 
{
	
	Transform BulletTransform;
	[HideInInspector]
	public UnitBase Caller;
	public float coneAngle = 0.15f;
	public float bulletAngle = 0.13f;
	public Transform bulletTr;
	public float speed = 10f;
	public float lifeTime = 0.5f;

	public Vector3 bulletdir = new Vector3(0.0f, 0.0f, 0.0f);
	public float startTime = 0.0f;
	public float dist = 10000.0f;

	public bool BulletActive = false;
	

	E_TARGETTYPE TargetType;
	int Targetid;
	int Towerid;
	
	public void InitBullet(E_TARGETTYPE targetType, int targetunitid, int towerid, float starttime)
	{
		BulletTransform = transform;

		TargetType = targetType;
		
		// The shorter overload reads TargetType from the field, which is how Update re-initialises
		// without knowing the type.
		InitBullet(targetunitid, towerid, starttime);
	}
	
	public void InitBullet(int targetunitid, int towerid, float starttime)
	{
		BulletTransform = transform;

		if(TargetType == E_TARGETTYPE.UNIT)
		{
			UnitBase targetUnit = UnitPool.GetInstance[targetunitid];
			
			if(null != targetUnit)
			{
				CStageBase stage = GameContext.GetInstance.stage;
				
				if(stage != null)
				{
					//bullet startpoint 
					Vector3 startpoint; 
					
					// Towers 223 and 224 scatter the start point by up to bulletAngle on x and y,
					// and fly faster (attack speed times 35 instead of 20).
					if(towerid == 223 || towerid == 224)
					{
						startpoint = new Vector3(bulletTr.position.x+ Random.Range(-bulletAngle,bulletAngle), bulletTr.position.y + Random.Range(-bulletAngle, bulletAngle), bulletTr.position.z);
						
						speed = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(towerid).m_AttackSpeed*35.0f;
					}
					else
					{
						startpoint = bulletTr.position;
						
						speed = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(towerid).m_AttackSpeed*20.0f;
					}

					BulletTransform.position = startpoint;
					// The flight stops 0.2 units short of the target; the direction is the
					// muzzle's forward, not the line to the target, so the bullet covers that
					// distance along where the tower aims.
					dist = Vector3.Distance(targetUnit.getCenterWeight(), BulletTransform.position) - 0.2f;
					
					BulletTransform.forward = bulletTr.forward;
				
					bulletdir = bulletTr.forward;
				
					startTime = starttime;
					Targetid = targetunitid;
					Towerid = towerid;
				}
			}
		}
		else if(TargetType == E_TARGETTYPE.CORE)
		{
			CStageBase stage = GameContext.GetInstance.stage;
			
			if(stage != null)
			{
				CoreBase targetCore = CorePool.GetInstance.FindCoreModel(targetunitid);
				
				if(targetCore != null)
				{
					// Hack
					BulletTransform.position -= bulletdir * 1.0f;
					BuildingDamageFXControl.GetInstance.PlayEffect(BulletTransform, Caller.m_UnitTemplate);
					BulletTransform.position = bulletTr.position;
					
					speed = 5.5f;
				
					Vector3 StartVector = targetCore.transform.position;
					
					dist = Vector3.Distance(StartVector, BulletTransform.position) - 0.2f;
					Vector3 targetDir = (StartVector - BulletTransform.position).normalized;
					BulletTransform.forward = targetDir;
					
					bulletdir = targetDir;
					
					startTime = starttime;
					Targetid = targetunitid;					
				}
			}
		}
		else if(TargetType == E_TARGETTYPE.TOWER)
		{
			CStageBase stage = GameContext.GetInstance.stage;
			
			if(stage != null)
			{
				TowerBase targetTowerBehav = TowerPool.GetInstance[targetunitid];
				
				if(targetTowerBehav != null)
				{
					// Hack
					BulletTransform.position -= bulletdir * 0.3f;
					BuildingDamageFXControl.GetInstance.PlayEffect(BulletTransform, Caller.m_UnitTemplate);
					BulletTransform.position = bulletTr.position;
					
					speed = 5.5f;
				
					Vector3 TwVector = targetTowerBehav.transform.position;
					
					// Tower targets are aimed 0.5 units above their base.
					Vector3 startpointall = new Vector3(TwVector.x, TwVector.y + 0.5f, TwVector.z);
					
					
					dist = Vector3.Distance(startpointall, BulletTransform.position) - 0.2f;
					Vector3 targetDir = (startpointall - BulletTransform.position).normalized;
					BulletTransform.forward = targetDir;
					
					bulletdir = targetDir;
					
					startTime = starttime;
					Targetid = targetunitid;					
				}
			}
		}
	}
	
	void Update()
	{
		GameContext GameContext = GameContext.GetInstance;
		if(BulletActive)
		{
			// The same step is added to the position and taken from dist: at speed 10, a 0.02 s
			// frame and GameSpeed 1, the bullet moves 0.2 units, so a 5-unit flight lasts 25
			// frames.
			BulletTransform.position += bulletdir * speed * Time.deltaTime / GameContext.gameData.GameSpeed;
			
			dist = dist - speed * Time.deltaTime / GameContext.gameData.GameSpeed;

			if(dist < 0f)
			{
				InitBullet(Targetid, Towerid, 0f);
				BulletTransform.gameObject.SetActiveRecursively(false);
				BulletActive = false;
			}
		}
		else
		{
			// Inactive bullets still move and reset the same way; this branch only leaves
			// BulletActive alone.
			BulletTransform.position += bulletdir * speed * Time.deltaTime / GameContext.gameData.GameSpeed;
			
			dist = dist - speed * Time.deltaTime / GameContext.gameData.GameSpeed;
			
			if(dist < 0f)
			{
				InitBullet(Targetid, Towerid, 0f);
				BulletTransform.gameObject.SetActiveRecursively(false);
			}
		}
	}
}
