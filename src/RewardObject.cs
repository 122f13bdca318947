using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A reward cube a dying unit drops. A tap on it pays its resource and removes it.
/// </summary>
public class RewardObject : MonoBehaviour
{
	// How near, in screen pixels, a tap must end to the cube to take it.
	private const float TapRadius = 40.0f;

	private static List<RewardObject> rewardCubes = new List<RewardObject>();

	public int resource;

	public static RewardObject[] GetRewardCubeList
	{
		get
		{
			return rewardCubes.ToArray();
		}
	}

	/// <summary>
	/// True while no dropped cube is left lying on the field.
	/// </summary>
	public static bool AllRewardsCollected
	{
		get
		{
			return rewardCubes.Count == 0;
		}
	}

	void Awake()
	{
		rewardCubes.Add(this);
	}

	void OnDestroy()
	{
		rewardCubes.Remove(this);
	}

	/// <summary>
	/// True when the tap ending this frame is on the cube; the cube is then collected.
	/// </summary>
	public bool IsClicked()
	{
		if (Input.touchCount != 1 || Input.touches[0].phase != TouchPhase.Ended || Camera.main == null)
		{
			return false;
		}

		Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
		if (screenPos.z < 0.0f || (new Vector2(screenPos.x, screenPos.y) - Input.touches[0].position).sqrMagnitude > TapRadius * TapRadius)
		{
			return false;
		}

		GameContext.GetInstance.gameData.Money += resource;
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.COIN);
		rewardCubes.Remove(this);
		Destroy(gameObject);
		return true;
	}
}
