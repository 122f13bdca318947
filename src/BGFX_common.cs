using UnityEngine;

/// <summary>
/// Lives on "BGFX_commonObject" in a stage; background effects read its table of random values.
/// </summary>
public class BGFX_common : MonoBehaviour
{
	public float[] BGFX_randomTable = new float[1000];

	void Awake()
	{
		for (int i = 0; i < BGFX_randomTable.Length; ++i)
		{
			BGFX_randomTable[i] = Random.value;
		}
	}
}
