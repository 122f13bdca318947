/*
 * The constructor builds a string-keyed bag from alternating key and value arguments, and GetData
 * returns a value only when its runtime type equals T exactly.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubMissionArgs
{
	public Dictionary<string, object> dataMap = new Dictionary<string, object>();

	public SubMissionArgs(params object[] param)
	{
		if(param.Length % 2 == 0)
		{
			for(int i = 0; i < param.Length; i += 2)
			{
				// Pairs whose key is not a string are skipped, and a later pair with the same key
				// overwrites the earlier one.
				if(param[i].GetType().Equals(typeof(string)))
				{
					string key = (string)param[i];
	
					if(dataMap.ContainsKey(key) == false)
					{
						dataMap.Add(key, null);
					}
	
					dataMap[key] = param[i + 1];
				}
			}
		}
		else
		{
			Debug.LogError("Sub Mission Event Argument Error");
		}
	}

	public T GetData<T>(string key)
	{
		if(dataMap.ContainsKey(key) 
		   && dataMap[key] != null
		   && typeof(T).Equals(dataMap[key].GetType()))
		{
			return (T)dataMap[key];
		}
		else
		{
			// So GetData<int> on a missing key, or on a value of another type, returns 0.
			return default(T);
		}
	}
}
