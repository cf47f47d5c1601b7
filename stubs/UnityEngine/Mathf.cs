// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	public static class Mathf
	{
		public static float Abs (float f){ return System.Math.Abs(f); }

		public static float Round (float f){ return (float)System.Math.Round(f); }
	}
}
