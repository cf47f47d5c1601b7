// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	public static class Application
	{
		/// <summary>The scene's name, set by the start.</summary>
		public static string loadedLevelName = "";
	}
}
