/*
 * Plays short building-hit effects through a lazily created singleton loaded from a Resources
 * prefab. PlayEffect picks effect slot 0 or 1 from the attacker's model code. Each slot has its
 * own pool of ten: until the pool is full, a new effect is instantiated and registered, and after
 * that an existing pool item is reused. LateUpdate advances both pools every frame, and OnDestroy
 * clears them.
 */
using UnityEngine;

public class BuildingDamageFXControl:MonoBehaviour{

	public enum AttackType { Melee, Shoot }

	private static BuildingDamageFXControl Instance = null;
	public GameObject[] BDDamageFXs;

	private ObjectPool[] Pool = new ObjectPool[2];

	private object _lock = new object();

	public static BuildingDamageFXControl GetInstance
	{
		get
		{
			if( Instance == null ){
				GameObject obj = (GameObject) Resources.Load("BuildingDamageFXControl", typeof(GameObject));
				if (obj) {
					Instance = ((GameObject) Instantiate (obj)).GetComponent<BuildingDamageFXControl>();
					if (Instance == null) {
						Debug.Log("퍽!!!");
					}
					Instance.SetPool();
				}
			}
			return (Instance);
		}
	}

	void SetPool()
	{
		for(int i = 0; i<2; i++)
		{
			Pool[i] = new ObjectPool(10);
		}
	}

	public void PlayEffect(Transform target, CUnitTemplate unitInfo)
	{
		// No effect is played at all while the optimization manager reports that it is not usable.
		if (!OptimizationeManager.Instance.Usable) return;

		lock (_lock) { // thread synchronize lock start
			// Model codes below 4, and code 19, use effect 0. For example, code 2 uses effect 0
			// and code 5 uses effect 1.
			if(unitInfo.m_ModelCode < 4 || unitInfo.m_ModelCode == 19 )
				InstantiateEffect(0, target);
			else
				InstantiateEffect(1, target);
		} // thread synchronize end
	}

	void InstantiateEffect(int arrayIndex,Transform target)
	{
		GameObject _obj = null;
		
		if(!Pool[arrayIndex].IsFullStocked())
		{
			_obj = (GameObject) Instantiate (BDDamageFXs[arrayIndex], target.position, target.rotation);
			if(_obj)
			{
				PoolObject po = PoolObject.CreatePoolObject(_obj, 1.0f, false);
				po.Start(_obj, 1.0f, target);
				Pool[arrayIndex].RegisterObjectToPool(po);
			}
		}
		else
		{
			// When the pool is full and no item is available, this hit shows no effect.
			PoolObject usableItem = Pool[arrayIndex].GetUsableItem(true);
			if(usableItem != null)
			{
				usableItem.Start(null, 1.0f, target);
			}
		}


	}	

	void LateUpdate()
	{
		foreach(ObjectPool objp in Pool)
		{
			objp.Update();
		}
	}

	void OnDestroy()
	{
		foreach(ObjectPool objp in Pool)
		{
			objp.ClearGameObject();
		}
		Pool = null;
	}

}
