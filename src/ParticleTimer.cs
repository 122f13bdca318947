using UnityEngine;

/// <summary>
/// Sits on a death effect; removes the effect object once its particles have played out.
/// instanceid is the pool id of the unit that died.
/// </summary>
public class ParticleTimer : MonoBehaviour
{
	public int instanceid;
	public float lifeTime = 3.0f;
	
	void Start()
	{
		Destroy(gameObject, lifeTime);
	}
}
