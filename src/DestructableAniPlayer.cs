using UnityEngine;

/// <summary>
/// Plays intro clips one after another, then the loop clip for good, and removes itself.
/// </summary>
public class DestructableAniPlayer : MonoBehaviour
{
	private Animation aniTarget;
	private string loopClip;
	private string[] introClips;
	private int introIndex;

	/// <summary>
	/// Null when the object has no Animation to play.
	/// </summary>
	public static DestructableAniPlayer Create(GameObject target)
	{
		if (target.transform.root.GetComponentInChildren<Animation>() == null)
		{
			return null;
		}
		return target.AddComponent<DestructableAniPlayer>();
	}

	public void Initialize(Animation ani, string loopClipName, string[] introClipNames)
	{
		aniTarget = ani;
		loopClip = loopClipName;
		introClips = introClipNames;
		introIndex = 0;
		PlayNext();
	}

	void Update()
	{
		if (aniTarget != null && !aniTarget.isPlaying)
		{
			PlayNext();
		}
	}

	private void PlayNext()
	{
		// Missing clips are skipped.
		while (introIndex < introClips.Length)
		{
			string clipName = introClips[introIndex++];
			if (aniTarget[clipName] != null)
			{
				aniTarget.Play(clipName);
				return;
			}
		}

		if (aniTarget[loopClip] != null)
		{
			aniTarget[loopClip].wrapMode = WrapMode.Loop;
			aniTarget.Play(loopClip);
		}
		Destroy(this);
	}
}
