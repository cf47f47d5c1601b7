// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : System.Attribute
	{
		public System.Type type;

		public RequireComponent (System.Type requiredComponent){
			type = requiredComponent;
		}
	}
}
