using UnityEngine;

/// <summary>
/// Plays a tower's legacy animation clips, named after TowerBase.TowerAniState ("Attack0" ...),
/// and remembers the last one asked for. A tower without an Animation is not usable.
/// </summary>
public class AniManager
{
	private Animation animation;
	private string currentClipName = string.Empty;

	private AniManager(Animation animation)
	{
		this.animation = animation;
	}

	public static AniManager CreateAniManager(GameObject towerRoot)
	{
		return new AniManager(towerRoot.GetComponentInChildren<Animation>());
	}

	public bool IsUsable()
	{
		return animation != null;
	}

	public string GetCurrentClipName()
	{
		return currentClipName;
	}

	public AnimationState GetCurrentClip()
	{
		return IsUsable() ? animation[currentClipName] : null;
	}

	/// <summary>
	/// True once the clip has stopped (a clip that plays once stops at its end).
	/// </summary>
	public bool IsAnimationEnded(AnimationState state)
	{
		return state == null || !state.enabled;
	}

	/// <summary>
	/// Plays the current clip again once it has ended.
	/// </summary>
	public void SameStateAnimation()
	{
		if (IsAnimationEnded(GetCurrentClip()))
		{
			Play(currentClipName, true);
		}
	}

	public void PlayAnimation(TowerBase.TowerAniState state, bool rewind)
	{
		Play(state.ToString(), rewind);
	}

	private void Play(string clipName, bool rewind)
	{
		currentClipName = clipName;
		if (!IsUsable() || animation[clipName] == null)
		{
			return;
		}
		if (rewind)
		{
			animation.Rewind(clipName);
		}
		animation.Play(clipName);
	}
}
