/*
 * The node swings back and forth about its local Y axis at 50 degrees per second and pauses for
 * half a second at each end. Awake picks the starting direction at random.
 */
using UnityEngine;

public class NodeRepeatedRotation : MonoBehaviour {

	private float maxAngle = 60;
	private float currentAngle = 0;

	private float stopSecond = 0.5f;
	private float stopTime = 0;

	private Quaternion _localRotation;

	private float rotateDirection = 1;

	void Awake()
	{
		float co = Random.Range(-1f, 1f);

		if (co >= 0)
		{
			rotateDirection = 1;	
		}
		else
		{
			rotateDirection = -1;
		}
	}

	// Use this for initialization
	void Start () {
		_localRotation = transform.localRotation;
	}

	// Update is called once per frame
	void LateUpdate () {
		NodeRepeateRotate(Time.deltaTime);
	}

	private void NodeRepeateRotate(float deltaTime)
	{
		if (currentAngle < maxAngle)
		{
			// The step depends on frame time, so the last step of a swing can pass 60 degrees by
			// up to one frame's worth.
			float rotStep = deltaTime * 50;
			currentAngle += rotStep;

			transform.localRotation = _localRotation;
			transform.localRotation *= Quaternion.AngleAxis(rotStep, Vector3.up * rotateDirection);
			_localRotation = transform.localRotation;	
		}
		else
		{
			if (stopTime < stopSecond)
			{
				stopTime += deltaTime;
				_localRotation = transform.localRotation;
			}
			else
			{
				_localRotation = transform.localRotation;
				
				rotateDirection *= -1f;

				stopTime = 0;
				// Resetting to -60 means every swing after the first covers 120 degrees, while the
				// first, which starts at 0, covers only 60.
				currentAngle = -maxAngle;
			}
		}
	}

}
