// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	/// <summary>No rotation is kept: identity only.</summary>
	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}
}
