// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	/// <summary>A blank placeholder: a name and a length, no sound data.</summary>
	public class AudioClip : Object
	{
		public float length;
	}
}
