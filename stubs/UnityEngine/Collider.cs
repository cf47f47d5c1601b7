// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	public class Collider : Component
	{
	}
}
