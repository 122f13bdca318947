using UnityEngine;
public class Rotation : MonoBehaviour
{
	private void Start()
	{
		// Captured once, so later outside changes to the target's rotation are overwritten every
		// frame.
		this.OriginQuaternion = Quaternion.Inverse(this.FrameRotation()) * this.TransformToRotate.rotation;
	}
	private Quaternion FrameRotation()
	{
		return (this.TransformToRotate == base.transform) ? Quaternion.identity : base.transform.rotation;
	}
	private void LateUpdate()
	{
		// Degrees per second; angle grows without bound and is never wrapped.
		this.angle += Time.deltaTime * this.RotSpeed;
		if (this.Axis == Rotation.RotationAxis.Axis_X)
		{
			this.TransformToRotate.rotation = Quaternion.Euler(new Vector3(this.angle, 0f, 0f)) * this.OriginQuaternion;
		}
		else if (this.Axis == Rotation.RotationAxis.Axis_Y)
		{
			this.TransformToRotate.rotation = Quaternion.Euler(new Vector3(0f, this.angle, 0f)) * this.OriginQuaternion;
		}
		else if (this.Axis == Rotation.RotationAxis.Axis_Z)
		{
			this.TransformToRotate.rotation = Quaternion.Euler(new Vector3(0f, 0f, this.angle)) * this.OriginQuaternion;
		}
		// Applied after the axis turn, so the spin follows this object's current rotation; since
		// OriginQuaternion is stored relative to this object, its starting rotation is counted
		// once.
		this.TransformToRotate.rotation = this.FrameRotation() * this.TransformToRotate.rotation;
	}
	public Rotation.RotationAxis Axis;
	public Transform TransformToRotate;
	public float RotSpeed = 20f;
	public float RotSpeedToChange = 40f;
	protected Quaternion OriginQuaternion;
	private float angle;
	public enum RotationAxis
	{
		Axis_X,
		Axis_Y,
		Axis_Z
	}
}
