/*
 * Tracks which towers lie within a walking unit's range and reports them to the UnitWalking found
 * under the same root. Start registers towers that already overlap, then trigger enter and exit
 * keep the set current.
 */
using UnityEngine;

public class UnitRangeWalking : UnitRange
{
    protected object _lock = new object();

    float m_radius;
    UnitWalking unitwalking;
    protected override void Start()
    {
        unitwalking = transform.root.GetComponentInChildren<UnitWalking>();
        // This uses m_radius, which stays 0 until SetAttackRange runs, so the range must be set
        // before Start for this sweep to find towers.
        Collider[] obs = Physics.OverlapSphere(this.transform.position, m_radius, 1 << LayerMask.NameToLayer("TowerRange2"));

        foreach (Collider c in obs)
        {
            // Here the TowerBase is read from the overlapping object itself, while the trigger
            // handlers read it through TowerCollider.
            unitwalking.AddObserveTowerID(c.gameObject.GetComponent<TowerBase>());
        }
    }

    public override void SetAttackRange(float raidus)
    {
        base.SetAttackRange(raidus);
        m_radius = raidus;

    }

    void OnTriggerExit(Collider other)
    {
        TowerCollider towerCollider = other.GetComponent<TowerCollider>();

        if (towerCollider != null)
        {
            TowerBase tower = towerCollider.tower;

            lock (_lock)
            {
                unitwalking.RemoveObserveTowerID(tower);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        TowerCollider towerCollider = other.GetComponent<TowerCollider>();
        if (towerCollider != null)
        {
            TowerBase tower = towerCollider.tower;

            lock (_lock)
            {
                unitwalking.AddObserveTowerID(tower);
            }
        }
    }
}
