using System;
using System.Reflection;
using UnityEngine;

// What a new process of the start begins without, for the tests that play the game through the start:
// the engine's world, the game's singletons, its static holds on engine objects and screens, and the
// flags its last battle left.
static class FreshGame
{
	static readonly Type[] singletons = { typeof(GameContext), typeof(GameAssetManagers), typeof(TowerPool), typeof(UnitPool), typeof(CorePool),
		typeof(TimedEventHandler), typeof(WeatherChange), typeof(processCycle), typeof(OptimizationeManager), typeof(CardSystemManager) };

	public static void Reset(string persistentDataPath)
	{
		EngineLoop.Reset();
		UnityEngine.Random.seed = 1;
		if (persistentDataPath != null)
			EngineLoop.PersistentDataPath = persistentDataPath;
		const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		foreach (Type t in singletons)
			typeof(Singleton<>).MakeGenericType(t).GetField("instance", statics).SetValue(null, null);
		foreach (Type t in typeof(GameContext).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(statics))
			{
				Type held = f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
				if (t.ContainsGenericParameters || f.IsInitOnly || !typeof(UnityEngine.Object).IsAssignableFrom(held) && !typeof(Scaleform.GFx.Movie).IsAssignableFrom(held))
					continue;
				if (f.FieldType == held)
					f.SetValue(null, null);
				else
					(f.GetValue(null) as System.Collections.IList)?.Clear();
			}
		typeof(ScaleformCamera).GetField("isCreate", statics).SetValue(null, false);
		UI_Scene_BattleField.isPausing = false;
		BattleFieldCamera.clickPosition = Vector3.zero;
	}
}
