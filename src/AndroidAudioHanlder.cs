/*
 * Forwards audio-focus requests and a playing-state query to a native Android plugin class,
 * passing it the current Unity activity read from UnityPlayer. Each method does nothing when the
 * app is not running on Android, and in that case IsAndroidMusicPlaying returns false.
 */
using System;
using UnityEngine;

public class AndroidAudioHanlder {
	
	public static void GainAudioFocus()
	{
		if ( Application.platform == RuntimePlatform.Android ) 
		{
			const String pluginClass = "com.welsarix.AudioHandler.AudioHandler";
			
			// The nested using blocks dispose the activity, the UnityPlayer class and the plugin
			// class in reverse order after each call, so each call creates and then releases its
			// own Java references.
			using(AndroidJavaClass cls = new AndroidJavaClass(pluginClass))
			{
				using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
				{
					using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity")) 
					{
						cls.CallStatic("GainAudiofocus", activity);
					}
				}
			}
		}
	}
	
	public static void LoseAudioFocus()
	{
		if ( Application.platform == RuntimePlatform.Android ) 
		{
			const String pluginClass = "com.welsarix.AudioHandler.AudioHandler";
			
			using(AndroidJavaClass cls = new AndroidJavaClass(pluginClass))
			{
				using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
				{
					using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity")) 
					{
						cls.CallStatic("LoseAudiofocus", activity);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// On Android this returns the plugin's boolean answer. On every other platform it falls
	/// through to false, so a caller cannot tell "not playing" apart from "not Android".
	/// </summary>
	public static bool IsAndroidMusicPlaying()
	{
		if ( Application.platform == RuntimePlatform.Android ) 
		{
			
			const String pluginClass = "com.welsarix.AudioHandler.AudioHandler";
				
			using(AndroidJavaClass cls = new AndroidJavaClass(pluginClass))
			{
				using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
				{
					using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity")) 
					{
						return cls.CallStatic<bool>("IsAudioPlaying", activity);
					}
				}
			}
		}
		
		return false;
	}
}
