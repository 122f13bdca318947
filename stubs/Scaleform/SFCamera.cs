// Stand-in for Scaleform GFx's Unity integration: SFCamera, the MonoBehaviour that owns the
// SFManager and drives it from Unity's frame loop (global, as ScaleformCamera derives from it with
// only `using Scaleform.GFx;`). Start() makes the manager and does so also when called directly
// (ScaleformCamera's IEnumerator Start calls base.Start()) and keeps the camera across scene loads, as the
// movies live on across scenes; Update() advances the movies;
// CallPluginAtEndOfFrames is the end-of-frame loop in which the plug-in draws the movies, and the
// stand-in draws nothing.
using System.Collections;
using Scaleform;
using UnityEngine;

public class SFCamera : MonoBehaviour
{
	SFManager sfMgr;

	public void Start()
	{
		if (sfMgr == null)
		{
			DontDestroyOnLoad(gameObject);
			sfMgr = new SFManager();
			SFManager.Log("manager created");
		}
	}

	public virtual void Update()
	{
		if (sfMgr != null)
			sfMgr.Update();
	}

	protected IEnumerator CallPluginAtEndOfFrames()
	{
		while (true)
			yield return new WaitForEndOfFrame();
	}

	public SFMovieCreationParams CreateMovieCreationParams(string swfName)
	{
		return new SFMovieCreationParams(swfName);
	}

	public SFManager GetSFManager()
	{
		return sfMgr;
	}
}
