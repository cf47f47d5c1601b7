// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		internal static double clock;

		public static float time { get { return (float)clock; } }
	}
}
