/*
 * At start, the node picks a random point 0.13 from its local position, flattens it to the node's
 * own z, and stores the unit direction toward that point.
 */
using UnityEngine;


public class NodeWing : MonoBehaviour {

	private TowerBase _tower;
	private Vector3 nextPosition;
	private Vector3 localPostion;
	private Vector3 direction;
	private float radius = 0.13f;

	private TowerBase tower
	{
		get
		{
			if (_tower == null)
				_tower = transform.root.GetComponentInChildren<TowerBase>();
			return _tower;
		}
	}

	// Use this for initialization
	void Start () {
		
		localPostion = transform.localPosition;

		nextPosition = Random.onUnitSphere * radius + this.localPostion;

		nextPosition.z = localPostion.z;

		Vector3 thisPosition = transform.localPosition;
		thisPosition.z = localPostion.z;

		direction = nextPosition - thisPosition;
		
		// If the random offset lies almost entirely along z, the flattened vector is close to zero
		// and Normalize gives a zero vector.
		direction.Normalize();
	}
	
	// Update is called once per frame
	void LateUpdate () {

	}
}
