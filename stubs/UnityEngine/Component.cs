// Stand-in for the engine (Unity), written for this project: not the real engine.
namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		internal override bool Alive { get { return gameObject != null && !gameObject.destroyed; } }

		/// <summary>A copy with the same field values.</summary>
		internal Component Clone (){
			return (Component)MemberwiseClone();
		}

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T>();
		}

		public void  SendMessage (string method, object value = null){
			gameObject.SendMessage(method, value);
		}

		public void  BroadcastMessage (string method, object value = null){
			gameObject.BroadcastMessage(method, value);
		}
	}
}
