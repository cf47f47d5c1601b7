// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void  InitState (int seed){
			generator = new System.Random(seed);
		}

		/// <summary>From min up to max, max excluded.</summary>
		public static int Range (int min, int max){
			return generator.Next(min, max);
		}
	}
}
