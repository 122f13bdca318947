// Stand-in for the Unity engine (UnityEngine): Screen, the device screen, a fixed 800x480 landscape.
namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}
}
