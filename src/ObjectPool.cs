/*
 * Keeps a fixed-size array of PoolObject effects, filled in order by RegisterObjectToPool, and
 * hands one out through GetUsableItem. Each handed-out item is marked as selected for the frame
 * and Reset. Update must run every frame: it ticks each item's lifetime and clears those marks, so
 * one item is not given out twice before the next Update.
 */
using UnityEngine;

public class ObjectPool 
{
	public delegate PoolObject GetPoolObjFunc();

	public GetPoolObjFunc GetUsable;

	private PoolObject[] PoolArray;
	
	private int PoolCount;
	
	public ObjectPool(int num)
	{
		Initialize (num);
	}
	
	public void Initialize(int maxNumOfInstance)
	{
		// A non-positive size falls back to three slots, so new ObjectPool(0) holds 3 items.
		if (maxNumOfInstance > 0) {
			PoolArray = new PoolObject[maxNumOfInstance];
		} else {
			PoolArray = new PoolObject[3];
		}
	}

	public PoolObject GetUsableItem(bool Nontheless)
	{
		if (Nontheless == false) {
			return FindItemUsable ();
		} 
		
		return FindItemUsableNontheless ();
	}
		
	private PoolObject FindItemUsable()
	{
		int i;
		
		for (i = 0;i < PoolCount;i++) {
			if (PoolArray[i] != null) {
				if (PoolArray[i].IsUsable () == true) {
					PoolArray[i].IsSelectedInThisFrame = true;
					PoolArray[i].Reset ();
					return PoolArray [i];
				}
			}
		}

		return null;
	}
	
	private PoolObject FindItemUsableNontheless()
	{
		float CloseToDead = 10000.0f;
		int i;
		int index = 0;
		
		for (i = 0;i < PoolCount;i++) {
			if (PoolArray[i] != null) {
				if (PoolArray[i].IsUsable () == true) {
					PoolArray[i].IsSelectedInThisFrame = true;
					PoolArray[i].Reset ();
					return PoolArray [i];
				} else {
					// Tracks the started item with the least lifetime left. With lifetimes 0.4 and
					// 0.2, index ends at 1, and that item is restarted in place.
					if (PoolArray[i].GetLifeTime < CloseToDead) {
						CloseToDead = PoolArray[i].GetLifeTime;
                        index = i;
					}
				}
			}
		}
		
		PoolArray[index].IsSelectedInThisFrame = true;
        PoolArray[index].Reset();
		return PoolArray [index];
	}

	public bool IsFullStocked()
	{
		if (PoolCount == PoolArray.Length) {
			return true;
		} 
		
		return false;
	}
	
	public bool RegisterObjectToPool(PoolObject pool)
	{
		if (pool != null) {
			if (PoolCount < PoolArray.Length) {
				PoolArray[PoolCount++] = pool;
			}
			
			return true;	
		}
		
		return false;
	}
				
	public void Update()
	{
		for (int i = 0;i < PoolCount;i++) {
			PoolArray[i].LifeTimeProcess(Time.deltaTime);
			PoolArray[i].IsSelectedInThisFrame = false;
		}
	}
	
	public void ClearGameObject()
	{
		for (int i = 0;i < PoolCount;i++) {
			PoolArray[i].Clear ();
		}
	}

}
