using UnityEngine;

/// <summary>
/// Drives GameContext.Update once a frame. Added by the GameContext constructor, so Awake must not
/// touch GameContext.GetInstance.
/// </summary>
public class GameContextWorker : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		GameContext.GetInstance.Update(Time.deltaTime);
	}
}
