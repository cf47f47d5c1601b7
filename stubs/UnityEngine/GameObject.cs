// Stand-in for the engine (Unity), written for this project: not the real engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		/// <summary>A new object is a root of the scene.</summary>
		public GameObject (string name){
			this.name = name;
			transform = new Transform(this);
			Engine.roots.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public void  SetActive (bool value){
			active = value;
		}

		/// <summary>Not destroyed, nor any of its parents: a destroyed object keeps its children.</summary>
		internal override bool Alive {
			get { return !destroyed && (transform.parent == null || transform.parent.gameObject.Alive); }
		}

		/// <summary>Active, not destroyed, and in the scene (not part of a template).</summary>
		internal bool Live {
			get { return active && !destroyed && (transform.parent != null ? transform.parent.gameObject.Live : Engine.roots.Contains(this)); }
		}

		/// <summary>This object and its active descendants, while this one is active.</summary>
		internal IEnumerable<GameObject> Tree (){
			if(!active){ yield break; }
			yield return this;
			foreach(var child in transform.children.ToArray()){
				foreach(var obj in child.gameObject.Tree()){ yield return obj; }
			}
		}

		internal IEnumerable<MonoBehaviour> Scripts (bool descendants){
			return (descendants ? Tree() : Tree().Take(1)).SelectMany(obj => obj.components).OfType<MonoBehaviour>().ToArray();
		}

		public T AddComponent<T> () where T : Component, new() {
			foreach(RequireComponent required in typeof(T).GetCustomAttributes(typeof(RequireComponent), true)){
				if(!components.Any(required.type.IsInstanceOfType)){ Add((Component)System.Activator.CreateInstance(required.type)); }
			}
			return (T)Add(new T());
		}

		Component Add (Component component){
			component.gameObject = this;
			components.Add(component);
			if(component is MonoBehaviour script && Live){ Engine.Wake(script); }
			return component;
		}

		public T GetComponent<T> () where T : class {
			return components.OfType<T>().FirstOrDefault();
		}

		public void  SendMessage (string method, object value = null){
			Engine.Send(Scripts(false), method, value);
		}

		public void  BroadcastMessage (string method, object value = null){
			Engine.Send(Scripts(true), method, value);
		}

		public static GameObject Find (string name){
			return Engine.All().FirstOrDefault(obj => obj.name == name);
		}

		/// <summary>A copy with its children and their components, a root of the scene.</summary>
		internal GameObject Copy (){
			var copy = new GameObject(name){ tag = tag, layer = layer, active = active };
			foreach(var component in components){
				var clone = component.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach(var child in transform.children){
				var childCopy = child.gameObject.Copy();
				childCopy.transform.parent = copy.transform;
				childCopy.transform.local = child.local;
			}
			return copy;
		}
	}
}
