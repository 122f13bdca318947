/*
 * Starts the Flash timer animation once, when the SpawnNavi passed to Init sets TimerStart. Start
 * polls every 0.1 seconds until the clip is ready; Update waits for it too.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;
using System.Collections;

public class SpawnTimer_SF : MonoBehaviour
{
	UIClip timerClip;
	SpawnNavi spawnnavi;

	/// <summary>
	/// Cleared after the first invoke, so "startFrame" runs only once for each component.
	/// </summary>
	bool ready = true;

	public void Init(SpawnNavi caller)
	{
		spawnnavi = caller;
	}

	IEnumerator Start()
	{
		timerClip = gameObject.GetComponent<UIClip>();

		while (timerClip.flashclip == null)
			yield return new WaitForSeconds(0.1f);
	}

	void Update()
	{
		if (timerClip.flashclip == null)
			return;

		// Does nothing until Init has supplied a SpawnNavi.
		if (spawnnavi != null && spawnnavi.TimerStart && ready == true)
		{
			Value returnVal = new Value();
			Value[] args = new Value[0];
			timerClip.flashclip.Invoke("startFrame", args, ref returnVal);

			ready = false;
		}
	}
}
