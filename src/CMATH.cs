using UnityEngine;

public static class CMATH
{
	public const float FEPSILON_F5 = 0.00001f;

	/// <summary>
	/// True once p has reached or passed dest, going from start towards dest.
	/// </summary>
	public static bool crossOverDest(Vector3 start, Vector3 dest, Vector3 p)
	{
		return Vector3.Dot(dest - start, p - dest) >= 0.0f;
	}

	/// <summary>
	/// dir turned by the Euler angles (degrees).
	/// </summary>
	public static Vector3 MultiplyAngleToDir(Vector3 dir, Vector3 eulerDeg)
	{
		return Quaternion.Euler(eulerDeg) * dir;
	}
}
