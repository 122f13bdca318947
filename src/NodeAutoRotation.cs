/*
 * The node spins about a local axis every LateUpdate while its tower's IsBuild returns false.
 * Start captures the starting rotation in _localRotation, and each step adds to it. Awake picks
 * the axis and direction from the object's name, and SetRotateSpeed can change the rate later.
 */
using UnityEngine;

public class NodeAutoRotation : MonoBehaviour {

	protected Quaternion _localRotation;
	protected float _rotateDegree = 100;
	protected float _rotateDirection = 1;
	protected Vector3 axis = Vector3.up;
	
	private TowerBase _tower;

	public void SetRotateSpeed(float speed)
	{
		// Only names that contain rl and not rx take the new speed, and a zero or negative speed
		// stops the node.
		if (!name.Contains("rx"))
		{
			if (name.Contains("rl"))
			{
				if (speed > 0)
				{
					_rotateDegree = speed;	
				}
				else
				{
					_rotateDegree = 0;
				}
			}
		}
	}

	protected virtual void Rotate(float deltaTime)
	{
		transform.localRotation = _localRotation;
		transform.localRotation *= Quaternion.AngleAxis(_rotateDegree * deltaTime, axis * _rotateDirection);
		_localRotation = transform.localRotation;
	}

	protected virtual void Awake()
	{
		// Any name containing x turns about the local X axis, and x2 reverses it. Other names keep
		// the Y axis and reverse when the random value is zero or above.
		if (name.Contains("x"))
		{
			axis = Vector3.right;
			_rotateDirection = 1f;

			if (name.Contains("x2"))
			{
				_rotateDirection = -1f;
			}
		}
		else
		{
			float co = Random.Range(-1f, 1f);

			if (co >= 0)
			{
				_rotateDirection = -1f;	
			}
		}
	}
	
	void Start () {
		_localRotation = transform.localRotation;
	}
	
	void LateUpdate () {
		if (!tower.IsBuild())
		{
			Rotate(Time.deltaTime);	
		}
	}
	
	/// <summary>
	/// This finds the first TowerBase under the root on first use and caches it for later frames.
	/// </summary>
	TowerBase tower
	{
		get
		{
			if (_tower == null)
				_tower = transform.root.GetComponentInChildren<TowerBase>();
			return _tower;
		}
	}
}
