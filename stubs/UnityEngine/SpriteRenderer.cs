// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	public class SpriteRenderer : Component
	{
		public Color color = new Color(1, 1, 1, 1);
	}
}
