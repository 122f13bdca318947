/*
 * Each node gets its own speed and direction from a digit in its object name, for a set of two or
 * three nodes. After Bomb is called, the node spins faster and faster, and the extra speed grows
 * with the time since the call.
 */
using UnityEngine;

public class NodeAutoMultyRotation : NodeAutoRotation
{
	public int rotateNodeNum;
	
	private bool bomb;
	private float gradient = 50;
	private float bombCountTime;

	public void Bomb()
	{
		bomb = true;
	}


	
	protected override void Rotate(float deltaTime)
	{
		float rotateDeg = _rotateDegree;
		if (bomb)
		{
			this.bombCountTime += deltaTime;
			// The extra speed grows linearly with gradient 50, so 2 seconds after Bomb the rate is
			// the base rate plus 100 degrees per second.
			float bombRotateDeg = gradient * this.bombCountTime;
			rotateDeg = _rotateDegree + bombRotateDeg;
		}
		transform.localRotation = _localRotation;
		transform.localRotation *= Quaternion.AngleAxis(rotateDeg * deltaTime, base.axis * _rotateDirection);
		_localRotation = transform.localRotation;
	}

	/// <summary>
	/// This replaces the base Awake without calling it, so the axis stays Vector3.up and the
	/// direction defaults to 1. Names are tested in order, so a name holding both 1 and 2 takes the
	/// first branch, and any other rotateNodeNum keeps the defaults.
	/// </summary>
	protected override void Awake()
	{
		if (rotateNodeNum == 2)
		{
			if (name.Contains("1"))
			{
				_rotateDirection = 1f;
				_rotateDegree *= 0.5f;
			}
			else if(name.Contains("2"))
			{
				_rotateDirection = -1f;
				_rotateDegree *= 1.0f;
			}
		}
		else if (rotateNodeNum == 3)
		{
			if (name.Contains("1"))
			{
				_rotateDirection = 1f;
				_rotateDegree *= 1.0f;
			}
			else if(name.Contains("2"))
			{
				_rotateDirection = 1f;
				_rotateDegree *= 0.5f;
			}
			else if(name.Contains("3"))
			{
				_rotateDirection = -1f;
				_rotateDegree *= 2.0f;
			}
		}
	}
}
