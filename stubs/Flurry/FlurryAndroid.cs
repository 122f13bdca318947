// Stand-in for the Flurry analytics plug-in (Prime31 FlurryAndroid) and its namespace PlatformSA:
// every call is written to the log; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static void setLogEnabled (bool enable)
	{
		Debug.Log ("FlurryAndroid.setLogEnabled " + enable);
	}

	public static void setContinueSessionMillis (long milliseconds)
	{
		Debug.Log ("FlurryAndroid.setContinueSessionMillis " + milliseconds);
	}

	public static void onStartSession (string apiKey, bool trackLocation, bool enableErrorReporting)
	{
		Debug.Log ("FlurryAndroid.onStartSession " + apiKey);
	}

	public static void onEndSession ()
	{
		Debug.Log ("FlurryAndroid.onEndSession");
	}

	public static void logEvent (string eventName)
	{
		Debug.Log ("FlurryAndroid.logEvent " + eventName);
	}

	public static void logEvent (string eventName, Dictionary<string, string> parameters)
	{
		logEvent (eventName, parameters, false);
	}

	/// <summary>
	/// isTimed only adds a marker to the log line in this stub, while in the Flurry SDK a timed
	/// event keeps measuring its duration until it is ended.
	/// </summary>
	public static void logEvent (string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		List<string> pairs = new List<string> ();
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> pair in parameters)
			{
				pairs.Add (pair.Key + "=" + pair.Value);
			}
		}
		Debug.Log ("FlurryAndroid.logEvent " + eventName + " {" + string.Join (", ", pairs) + "}" + (isTimed ? " timed" : ""));
	}
}

namespace PlatformSA
{
}
