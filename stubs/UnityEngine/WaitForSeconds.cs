// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds){
			this.seconds = seconds;
		}
	}
}
