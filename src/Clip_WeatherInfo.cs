/*
 * Shows the weather frame, numbered as the enum value minus three.
 */
using UnityEngine;

public class Clip_WeatherInfo : MonoBehaviour
{
	public void SetWeatherInfo(Weather weatherState)
	{
		UIClip clip = GetComponent<UIClip>();

		if(clip.flashclip != null)
			clip.flashclip.GotoAndStop((int)weatherState - 3);
	}
}
