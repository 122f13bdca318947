/*
 * Base range trigger for a unit. Only SetAttackRange does any work, resizing the attached
 * SphereCollider.
 */
using UnityEngine;

public class UnitRange : MonoBehaviour {

	void Awake()
	{
	}

	// Use this for initialization
	protected virtual void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    public void AddCore(int coreID)
    {

    }

    public void RemoveCore(int coreID)
    {

    }

    public virtual void SetAttackRange(float raidus)
    {
        // A negative radius is ignored, while zero is applied.
        if (raidus < 0)
            return;

        SphereCollider sphere = gameObject.GetComponent<SphereCollider>();
        if (sphere != null)
        {
            sphere.radius = raidus;
        }
    }
}
