// Stand-in for BloomAndLensFlares of Unity's standard-asset image effects: a camera Behaviour that holds
// its settings; there is no image to post-process.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour
{
	public float bloomIntensity = 1;
	public float bloomThreshold = 0.5f;
	public float lensflareIntensity = 1;
}
