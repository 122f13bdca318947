/*
 * Uses a trigger collider as the flame of a flame tower and records the id of each unit that
 * enters it. The tower's calls to AttackTargets and InflictUnitBurn then act on each listed unit
 * that is still alive in UnitPool. Start finds the child named EmitPosition under the root, along
 * with the TowerFlame component, and Update keeps this object's parent at that emitter, a quarter
 * unit lower and facing the same way. Ids leave the list on trigger exit or when RemoveInvalidUnit
 * finds the unit missing or dead, and each removal also stops that unit's damage effect on the
 * tower.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletFlame : MonoBehaviour
{

    private Transform BulletTransform;
    private TowerBase Tower;

    private Transform _tuuretFlameDirction;
	/// <summary>
	/// Stores unit ids rather than references; each use resolves them through UnitPool and skips
	/// units that are missing or dead.
	/// </summary>
	List<int> attacklist = new List<int>();       
		
	public List<int> Attacklist
	{
	    get
	    {
	        return attacklist;
	    }
	}



	public void SetFrameRange(float range)
	{
        // Stretches only the parent's z axis to the given range, and resets x and y to 1.
        transform.parent.localScale = new Vector3(1f, 1f, range);
	}
	

	// Use this for initialization
	void Start ()
	{
        BulletTransform = this.transform;
        // Searches every transform under the root, this one included, and keeps the first one
        // named EmitPosition.
        Transform[] child = transform.root.GetComponentsInChildren<Transform>();
        foreach (Transform _child in child)
        {
            if (_child.name.Equals("EmitPosition"))
            {
                _tuuretFlameDirction = _child;
                break;
            }
        }
		this.transform.parent.position = _tuuretFlameDirction.position;
	    Tower = transform.root.GetComponentInChildren<TowerFlame>();

		Vector3 tempV = _tuuretFlameDirction.position;
		tempV.y -= 0.25f;
		transform.parent.position = tempV;
		// Forward is flattened to the horizontal plane here, but Update later copies the emitter's
		// full forward.
		transform.parent.forward = new Vector3(_tuuretFlameDirction.forward.x, 0f, _tuuretFlameDirction.forward.z);
	}

    public void RemoveInvalidUnit()
    {
        UnitBase unit = null;
        UnitPool Pool = UnitPool.GetInstance;
        // Ids are collected first and removed afterwards, because removing from a List while a
        // foreach walks it throws.
        List<int> reservedForDelete = new List<int>(); 
        foreach (int unitid in attacklist)
        {
            unit = Pool[unitid];
            if (unit == null || unit.IsUnitDie())
            {
                reservedForDelete.Add(unitid);
            }
        }
        foreach (int id in reservedForDelete)
        {
            attacklist.Remove(id);
            if (null != Tower.UnitDamageEffect)
            {
                Tower.UnitDamageEffect.PutOutEffects(id);
            }
        }
    }
    public void AttackTargets(DamageProperty dp, float unitdamage)
    {
        UnitBase unit = null;
        UnitPool Pool = UnitPool.GetInstance;
        IDamageReceiver unitReceiver = null;
        foreach (int unitid in attacklist)
        {
            unit = Pool[unitid];
            if (unit != null && !unit.IsUnitDie())
            {
                unitReceiver = unit as IDamageReceiver;
                if (unitReceiver != null)
                {
                    // One DamageProperty is reset for each unit with that unit's template values
                    // before it is applied.
                    dp.SetDamageProperty(unitdamage, Tower.towerModelID, unit.m_UnitTemplate.m_SizeType, unit.m_UnitTemplate.m_Shild,unit.m_UnitTemplate.m_ShellType);
                    unitReceiver.ApplyDamage(dp);
                }
            }
        }
	}
    public void InflictUnitBurn(float burnDamage,float burnTime)
    {
        UnitBase unit = null;
        UnitPool Pool = UnitPool.GetInstance;

        foreach (int unitid in attacklist)
        {
            unit = Pool[unitid];
            if (unit != null && !unit.IsUnitDie())
            {
                // The burn is applied as the POISON second state for burnTime.
                unit.SetSecondState(UnitBase.SECOND_STATE.POISON, burnDamage, burnTime);
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
	{

		if( _tuuretFlameDirction == null )
		{
            return;
		}
		Vector3 tempV = _tuuretFlameDirction.position;
		tempV.y -= 0.25f;
		BulletTransform.parent.position = tempV;

		BulletTransform.parent.forward = _tuuretFlameDirction.forward;
	}

	void OnTriggerEnter(Collider other)
    {
        UnitBase unit = other.GetComponent<UnitBase>(); 
        // Only living units of type 0 are added, with no duplicate check; List.Remove on exit
        // removes only the first matching id.
        if (unit != null && unit.GetUnitType() == 0 && !unit.IsUnitDie())
		{
            attacklist.Add(unit.id);
            if (Tower.UnitDamageEffect != null)
            {
                Tower.UnitDamageEffect.PlayEffects(unit.transform, unit.id, "0");
            }
		}
	}
	void OnTriggerExit(Collider other)
    {
        // Any exiting UnitBase is removed, whatever its type.
        UnitBase unit = other.GetComponent<UnitBase>();   
        if( unit != null )
        {
            attacklist.Remove( unit.id );
            if (null != Tower.UnitDamageEffect)
            {
                Tower.UnitDamageEffect.PutOutEffects(unit.id);
            }
        }
	}
}
