/*
 * This trigger volume reports live units entering it, and any units leaving it, by id to the laser
 * tower under the same root.
 */
using UnityEngine;


public class LaserEnergy : MonoBehaviour {

	TowerLaserEnergy Tower;

	// Use this for initialization
	void Start () {
		// The as-cast gives null when the first TowerBase under the root is not a
		// TowerLaserEnergy.
		Tower = transform.root.GetComponentInChildren<TowerBase>() as TowerLaserEnergy;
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
		if (unit != null)
		{
			Tower.RemoveTargetUnit(unit.id);
		}
	}

}
