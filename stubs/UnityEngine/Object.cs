// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		internal virtual bool Alive { get { return !destroyed; } }

		public static implicit operator bool (Object obj){
			return obj is not null && obj.Alive;
		}

		/// <summary>Carried out at the end of the current frame.</summary>
		public static void  Destroy (Object obj){
			Engine.destroys.Add((GameObject)obj);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation){
			var copy = ((GameObject)original).Copy();
			copy.transform.position = position;
			foreach(var script in copy.Scripts(true)){ Engine.Wake(script); }
			return copy;
		}
	}
}
