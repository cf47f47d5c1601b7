// Stand-in for the engine (Unity), written for this project: not the real engine.
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		/// <summary>Every active Collider whose object lies within radius of center.</summary>
		public static Collider[] OverlapSphere (Vector3 center, float radius){
			return Engine.All().Where(obj => (obj.transform.position - center).magnitude <= radius).SelectMany(obj => obj.components.OfType<Collider>()).ToArray();
		}
	}
}
