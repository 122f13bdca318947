using UnityEngine;

public class Editor_Debug
{
	/// <summary>
	/// 
	/// Editor Debug Log
	/// </summary>
	/// <param name="message">Message.</param>

	public static void Log(object message)
	{
		#if UNITY_EDITOR
		Debug.Log(message);
		#endif
	}
	
	
	/// <summary>
	/// 
	/// Editor Debug Log
	/// </summary>
	/// <param name="message">Message.</param>
	public static void LogError(object message)
	{
		#if UNITY_EDITOR
		Debug.LogError(message);
		#endif
	}
	
	
	/// <summary>
	/// 
	/// Editor Debug Log
	/// </summary>
	/// <param name="message">Message.</param>
	public static void LogWarning(object message)
	{
		#if UNITY_EDITOR
		Debug.LogWarning(message);
		#endif
	}
}
