// Stand-in for the Unity engine (UnityEngine): Time, the frame clock driven by EngineLoop.Frame.
// Scaled time stops when timeScale is 0; realtimeSinceStartup counts the frames' unscaled steps.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static float now, delta, scale = 1f, real, fixedStep = 0.02f, fixedNow, levelStart;
		internal static int frames;
		internal static bool inFixed;

		public static float time { get { return inFixed ? fixedNow : now; } }
		public static float deltaTime { get { return inFixed ? fixedStep : delta; } }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
		public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }
		public static float realtimeSinceStartup { get { return real; } }
		public static int frameCount { get { return frames; } }
		public static float timeSinceLevelLoad { get { return now - levelStart; } }
	}
}
