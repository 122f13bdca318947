/*
 * Registry of the live towers in a match, reached through a singleton. Towers register for a
 * unique, increasing integer ID and unregister by it. Both changes lock a private object, while
 * the ID comes from an atomic increment. The same dictionary drives bulk actions: boost
 * broadcasts, effect refreshes, counts, destruction of all towers, and the checkpoint export
 * string. Events let other code react to towers being constructed, sold or deleted.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Threading;

public class TowerPool
{
    /// <summary>
    /// Last ID handed out; IDs start at 1 and restart after DestoryTowers resets this to 0.
    /// </summary>
    public int next_id;

    private object lockThis = new object();

    private Dictionary<int, TowerBase> _pool = new Dictionary<int, TowerBase>();

    private bool isBoostModeOn = false;

    public delegate void OnTowerEventDelegate(TowerBase tower);

    public event OnTowerEventDelegate OnTowerConstructed;

    public event OnTowerEventDelegate OnTowerSold;

    public event OnTowerEventDelegate OnTowerDeleted;

    public static TowerPool GetInstance
    {
        get
        { 
            return Singleton<TowerPool>.GetInstance;
        }
    }

    private TowerPool()
    {
    }

    public int Register(TowerBase newTower)
    {
        int value = Interlocked.Increment(ref next_id);
        // we are locking when we change _pool
        lock (lockThis )
            _pool[value] = newTower;
        return value;
    }

    public void Unregister(int _id)
    {
        // we are locking when we change _pool
        lock ( lockThis )
            _pool.Remove(_id);
    }

    /// <summary>
    /// Returns null for an unknown ID instead of throwing.
    /// </summary>
    public TowerBase this[int _id]
    {
        get {
            TowerBase towerBase = null;
            _pool.TryGetValue(_id, out towerBase);
            return towerBase;
        }
    }
    
    public bool IsTowerContains(int towerid )
    {
        return _pool.ContainsKey(towerid);
    }
    
    public void BroadcastTowerConstructed(TowerBase tower)
    {
        if (OnTowerConstructed != null)
            OnTowerConstructed(tower);
    }

    public void BroadcastTowerSold(TowerBase tower)
    {
        if (OnTowerSold != null)
            OnTowerSold(tower);
    }

    public void BroadcastTowerDeleted(TowerBase tower)
    {
        if (OnTowerDeleted != null)
            OnTowerDeleted(tower);
    }
    
    public bool IsBoostModeOn
    {
		get
		{
            return isBoostModeOn;	
		}
    }
	
    /// <summary>
    /// A modifier above 1 turns boost mode on, and 1 or less turns it off; every pooled tower
    /// receives the modifier either way.
    /// </summary>
    public void BroadcastBoostMode(float modifier)
    {
        if (modifier > 1f)
        {
            isBoostModeOn = true;
            
        }
        else
        {
            isBoostModeOn = false;
            
        }
        
        foreach (var tower in _pool.Values)
        {
            tower.ApplyChangedTowerAttackData(modifier);
        }
    }

    /// <summary>
    /// The live value collection, so it reflects towers registered or removed later.
    /// </summary>
    public Dictionary<int, TowerBase>.ValueCollection GetTowerList()
    {
        return _pool.Values;
    }

    public int GetTowerCount()
    {
        return _pool.Count;
    }

    public void SetTowerEffect()
    {
        foreach (var tower in _pool)
        {
            if(tower.Value!=null)
                tower.Value.SetTowerEffect();
        }
    }

    /// <summary>
    /// Destroys each tower's whole root object, not just its TowerBase, then empties the pool.
    /// </summary>
    public void DestoryTowers()
    {
        foreach (var valuePair in _pool)
        {
            if (valuePair.Value != null)
            {
                UnityEngine.Object.Destroy(valuePair.Value.transform.root.gameObject);
            }
        }

        _pool.Clear();
        next_id = 0;
    }
    
    /// <summary>
    /// Returns null with no towers; otherwise one "id: x: y: z| " record per tower, in the format
    /// BuildCheckpointTowers parses. For example, model 234 at (1, 0, 2.5) gives "234: 1: 0: 2.5|
    /// ".
    /// </summary>
    public string ExportToString()
    {
        string param = null;
        if (_pool.Count > 0)
        {
            param = string.Empty;

            Vector3 towerPos;
            string delimiter = ": ";

            foreach (var valuePair in _pool)
            {
                if (valuePair.Value != null)
                {
                    towerPos = valuePair.Value.transform.root.position;
                    param += valuePair.Value.towerModelID + delimiter;
                    param += towerPos.x + delimiter;
                    param += towerPos.y + delimiter;
                    param += towerPos.z + "| ";
                }
            }
        }

        return param;
    }

    /// <summary>
    /// Applies to IDs from 101 to 799. A last digit of 2 first adds 10, then 1 is added, and a
    /// resulting last digit above 4 gives 0. Examples: 211 gives 212, 212 gives 223, 223 gives 224,
    /// and 224 gives 0.
    /// </summary>
    public int GetNextTower(int towerID)
    {
        if (towerID < 800 && towerID > 100)
        {
            int tempID = towerID;
            if (tempID % 10 == 2)
            {
                tempID = tempID + 10;
            }
            tempID = tempID + 1;

            if (tempID % 10 > 4)
            {
                return 0;
            }
            return tempID;           
        }
        return 0;
    }

    /// <summary>
    /// Counts towers whose ID divided by 100 equals type, so type 2 counts models 200 to 299.
    /// </summary>
    public int GetTowerCountByType(int type)
    {
        int result = 0;
        foreach (TowerBase t in _pool.Values)
        {
            if (t.towerModelID / 100 == type)
            {
                result ++;
            }
        }
        return result;
    }

	public static implicit operator bool (TowerPool _u)
	{
	  return !(_u == null);
	}
}
