/*
 * This trigger volume passes the ids of live units that enter it, and of any units that leave it,
 * to the TowerFlameBall found under the same root.
 */
using UnityEngine;


public class FrameEnergy : MonoBehaviour {

	TowerFlameBall Tower;

	// Use this for initialization
	void Start () {
		Tower = transform.root.GetComponentInChildren<TowerFlameBall>();
	}

	void OnTriggerEnter(Collider other)
	{
	
		UnitBase unit = other.GetComponent<UnitBase>();
		if (unit != null && !unit.IsUnitDie())
		{
			Tower.AddTargetUnit(unit.id);
		} 
	}
	
	
	void OnTriggerExit(Collider other)
	{
		UnitBase unit = other.GetComponent<UnitBase>();
		// Exit does not check IsUnitDie, so a unit that died inside the volume is still removed
		// when it leaves.
		if (unit != null)
		{
			Tower.RemoveTargetUnit(unit.id);
		}
	}

}
