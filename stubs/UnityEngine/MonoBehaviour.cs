// Stand-in for the engine (Unity), written for this project: not the real engine.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Component
	{
		public static void  print (object message){
			System.Console.WriteLine(message);
		}

		/// <summary>Runs to the first yield now, and on later frames from there.</summary>
		public void  StartCoroutine (IEnumerator routine){
			Engine.Resume(this, routine);
		}
	}
}
