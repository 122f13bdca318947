using System;

/// <summary>
/// One instance per type, created on first use through the type's own (private) constructor.
/// A GetInstance reached while that constructor runs throws instead of building a second one.
/// </summary>
public static class Singleton<T> where T : class
{
	private static T instance;
	private static bool creating;

	public static T GetInstance
	{
		get
		{
			if (instance == null)
			{
				if (creating)
				{
					throw new InvalidOperationException(typeof(T).Name + ".GetInstance was called inside its own constructor");
				}
				creating = true;
				try
				{
					instance = (T)Activator.CreateInstance(typeof(T), true);
				}
				finally
				{
					creating = false;
				}
			}
			return instance;
		}
	}
}
